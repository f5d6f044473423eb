/*
 * Builds a small SQLite model in a separate application domain and checks that the TB_UFID change
 * log finds a feature touched after its last access. Inside that domain, PipeModel creates the
 * tables that the feature class and topic lists read, registers class PIPE as id 7, and sets
 * LastAccess one minute before the database time. It then inserts pipe 5 with a TB_UFID row
 * stamped now and returns the FIDs that GetFeatures reports. The test unloads the domain whether
 * or not the model throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    /// <summary>
    /// The change log (TB_UFID) of an SQLite model with a line class PIPE, in a domain of its own for
    /// the reason that <see cref="TreeExplorerTests"/> gives.
    /// </summary>
    public class UfidTests
    {
        [Fact]
        public void FeaturesChangedSinceTheLastAccessAreFound()
        {
            // The new domain copies this domain's setup, so it has the same base directory and
            // assembly paths.
            AppDomain domain = AppDomain.CreateDomain("UfidTests", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // PipeModel derives from MarshalByRefObject, so this proxy runs the call in the
                // new domain.
                var model = (PipeModel)domain.CreateInstanceAndUnwrap(typeof(PipeModel).Assembly.FullName, typeof(PipeModel).FullName);
                Assert.Equal(new[] { 5L }, model.FeaturesChangedSinceAMinuteAgo());
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private sealed class PipeModel : MarshalByRefObject
        {
            /// <summary>
            /// The change log was last read a minute ago; then pipe 5 is touched. Gives the FIDs of the
            /// changed features that the change log finds.
            /// </summary>
            public long[] FeaturesChangedSinceAMinuteAgo()
            {
                // Static state starts fresh in each domain, so the product is set here, and only
                // if none is set yet.
                if (ProductInfo.CurrentlyRunning == Product.Unknown)
                    ProductInfo.SetCurrentlyRunningProduct(Product.Admin);
                TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
                SqliteFile file = SqliteFile.CreateNew();
                SqliteFile sysFile = SqliteFile.CreateNew();
                try
                {
                    using (var sysConnection = new SysConnection(sysFile))
                    using (var connection = new TBConnection(file, sysConnection))
                    {
                        connection.OpenSimple();
                        ISchemaInfo schema = connection.GetSchemaInfo();
                        Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                            new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                                "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
                        Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
                        Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
                        Table(schema, "PIPE", new[] { "NAME" }, new string[0], "FID");
                        var fid = schema.CreateAttribute("FID", false, DataType.Number, 10, 0, null, null);
                        // FID is the primary key of TB_UFID, so the log keeps one row per feature,
                        // with its class id and touch time.
                        schema.CreateTable("TB_UFID", new[] { fid, schema.CreateAttribute("F_CLASS_ID", true, DataType.Number, 10, 0, null, null),
                            schema.CreateAttribute("TOUCH_TS", true, DataType.Date, null, null, null, null) }, "TB_UFID_PK", new[] { fid }, null);
                        Execute(connection, "insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Pipes', 'Pipes')");
                        // Values follow the column order of Table: key 7, five texts, then
                        // seventeen numbers, among them TOPIC_ID 1 for the topic above and
                        // MODEL_F_CLASS_ID 7.
                        Execute(connection, "insert into TB_DICTIONARY values (7, 'PIPE', 'Pipe', 'L', 'N', 'L', 0, 1, 0, 1, 0, 0, 0, 0, 100, 100, 0, 0.001, 2, 0, 0, 0, 7)");
                        // The class and topic lists are built only now, after their rows exist,
                        // through their non-public constructors, and set into the private fields
                        // of the connection.
                        foreach (var (field, type) in new[] { ("_featureClasses", typeof(FeatureClasses)), ("_topics", typeof(Topics)) })
                        {
                            object value = Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
                            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
                        }
                        var ufid = (UFID)Activator.CreateInstance(typeof(UFID), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { connection }, null);
                        // LastAccess comes from the database clock, the same clock as
                        // current_timestamp below, so the TB_UFID stamp lies after it.
                        ufid.LastAccess = ufid.DatabaseTime.AddMinutes(-1);

                        Execute(connection, "insert into PIPE (FID, NAME) values (5, 'main')");
                        // F_CLASS_ID 7 ties the logged FID 5 to PIPE.
                        Execute(connection, "insert into TB_UFID (FID, F_CLASS_ID, TOUCH_TS) values (5, 7, current_timestamp)");

                        // Only the FIDs are copied out, so a plain long array crosses back to the
                        // calling domain.
                        return ufid.GetFeatures(false).Cast<Feature>().Select(f => f.FID).ToArray();
                    }
                }
                finally
                {
                    // Pooled SQLite connections keep the files open, so the pools are cleared
                    // before the files are deleted.
                    Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                    File.Delete(file.FileName);
                    File.Delete(sysFile.FileName);
                }
            }

            /// <summary>
            /// Adds a table whose key column comes first, followed by text columns of length 100
            /// and number columns sized 10 and 3, so TOLERANCE can hold 0.001; the primary key is
            /// named after the table.
            /// </summary>
            private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
            {
                var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
                var attributes = new System.Collections.Generic.List<IAttribute> { id };
                attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
                attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 3, null, null)));
                schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
            }

            private static void Execute(TBConnection connection, string sql)
            {
                using (var command = new Command(sql, connection))
                    command.ExecuteNonQuery();
            }
        }
    }
}
