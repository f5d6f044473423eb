/*
 * Tests the template rules' before-delete and after-delete handling against a small SQLite model.
 * The constructor builds the tables through ISchemaInfo and fills the dictionary, pole and feature
 * group rows with SQL. It then swaps lists into private TBConnection fields by reflection and
 * gives the shared TemplateRules a RuleEngine. Each test registers the feature group list, drives
 * UpdateTemplateInstances_BD (once followed by _AD), and checks cancel flags, the mark on group 5,
 * or row counts. Dispose closes both connections and clears the pools before deleting the two
 * files.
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
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Templates.Tests
{
    /// <summary>
    /// The template rules on an SQLite model the test makes: a feature class POLE with three poles, and the
    /// feature group tables, in which poles 1 and 2 make up the template instance (feature group) 5.
    /// </summary>
    public class TemplateRulesModelTests : IDisposable
    {
        /// <summary>
        /// The SQLite file connection, with transactions that nest as the program's providers let them: a feature
        /// deleted while another one's delete is running (a template instance's members) joins the running transaction.
        /// </summary>
        private sealed class NestingSqliteFile : SqliteFile
        {
            /// <summary>
            /// One factory is shared by every instance, so each connection opened for this file
            /// comes from NestingFactory.
            /// </summary>
            private static readonly NestingFactory factory = new NestingFactory();
            public override CommonDbFactory Factory => factory;
            /// <summary>
            /// The clone keeps the nesting type and file name, so copies of the identifier still
            /// open nesting connections.
            /// </summary>
            public override ConnectionIdentifier Clone() => new NestingSqliteFile { FileName = FileName };
        }

        private sealed class NestingFactory : SqliteFactory
        {
            /// <summary>
            /// The pooling flag is ignored: each call returns a new NestingConnection for the
            /// identifier.
            /// </summary>
            protected override CommonConnection CreateConnection(ConnectionIdentifier identifier, bool pooling) => new NestingConnection(identifier);
        }

        private sealed class NestingConnection : SqliteConn
        {
            public NestingConnection(ConnectionIdentifier identifier) : base(identifier) { }
            /// <summary>
            /// Only the first BeginTransaction on a connection opens a real transaction; while
            /// Current is set, later calls get a JoinedTransaction, so their work commits or rolls
            /// back with the outer one.
            /// </summary>
            public override CommonTransaction BeginTransaction() => Current == null ? base.BeginTransaction() : new JoinedTransaction(this);
        }

        private sealed class JoinedTransaction : CommonTransaction
        {
            private bool disposed;
            public JoinedTransaction(CommonConnection connection) : base(connection) { }
            /// <summary>
            /// Disposing only sets the flag, because there is no underlying transaction of its own
            /// to release.
            /// </summary>
            protected override void Dispose(bool disposing) { disposed = true; }
            public override bool IsDisposed => disposed;
            /// <summary>
            /// A joined transaction has no database transaction of its own, so this returns null.
            /// </summary>
            protected override System.Data.IDbTransaction IDbTransaction => null;
            // the outer transaction commits or rolls back the joined work
            public override void Commit() { }
            public override void Rollback() { }
        }

        /// <summary>
        /// The model file is created as a plain SqliteFile and then rewrapped by file name, so the
        /// TBConnection opens it with nesting transactions; the system file stays plain.
        /// </summary>
        private readonly SqliteFile file = new NestingSqliteFile { FileName = SqliteFile.CreateNew().FileName };
        private readonly SqliteFile sysFile = SqliteFile.CreateNew();
        private readonly TBConnection connection;
        private readonly SysConnection sysConnection;
        /// <summary>
        /// xUnit makes a new instance for each test, so protections and marks always start empty.
        /// </summary>
        private readonly TemplateRules rules = new TemplateRules();

        static TemplateRulesModelTests()
        {
            // Runs once for the type and points TbpFile's lookup at the test output directory.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public TemplateRulesModelTests()
        {
            sysConnection = new SysConnection(sysFile);
            connection = new TBConnection(file, sysConnection);
            connection.OpenSimple();
            ISchemaInfo schema = connection.GetSchemaInfo();
            // TB_DICTIONARY is keyed by F_CLASS_ID instead of the default ID.
            Table(schema, "TB_DICTIONARY", new[] { "F_CLASS_NAME", "CAPTION", "F_CLASS_TYPE", "SPATIAL_RELATE", "FEATURE_REPRESENTATION" },
                new[] { "READ_ONLY", "ACTIVE", "TABLE_DOES_NOT_EXIST", "TOPIC_ID", "PARENT_F_CLASS_ID", "MIN_X", "MIN_Y", "MIN_Z", "MAX_X", "MAX_Y", "MAX_Z",
                    "TOLERANCE", "DIMENSION", "SRID", "USER_DEFINED_ORIENTATION", "USER_DEFINED_ELEVATION", "MODEL_F_CLASS_ID" }, "F_CLASS_ID");
            Table(schema, "TB_ATTRIBUTE", new[] { "NAME", "CAPTION", "DESCRIPTION" }, new[] { "F_CLASS_ID", "UNIT_ID", "IS_SYSTEM" });
            Table(schema, "TB_UTIL", new[] { "NAME" }, new[] { "F_CLASS_ID_POINT", "F_CLASS_ID_LINE", "TOPOLOGY_ID", "MAIN_UTIL_ID" });
            Table(schema, "TB_TOPIC", new[] { "NAME", "CAPTION" }, new[] { "TOPIC_ID" });
            Execute("insert into TB_TOPIC (ID, NAME, CAPTION) values (1, 'Templates', 'Templates')");
            Table(schema, "TB_INFO", new[] { "PARAM", "VALUE_CHAR", "COMMENTARY" }, new[] { "VALUE_NUMBER" });
            Table(schema, "TB_UNIT_TYPE", new[] { "NAME", "CAPTION" }, new[] { "EXP_LENGTH", "EXP_MASS", "EXP_TIME", "EXP_ELECTRICCURRENT", "EXP_TEMPERATURE", "EXP_LUMINOUSINTENSITY", "EXP_SUBSTANCEAMOUNT", "ID_MAJOR_UNIT", "ID_MINOR_UNIT" });
            Table(schema, "TB_TOPOLOGY", new[] { "NAME", "CAPTION", "TYPE" }, new[] { "POINT_SNAP", "SPATIAL_TOLERANCE", "ARC_LINEARIZE", "AREA_MODIFICATION_TOLERANCE", "POLY_LINEARIZE", "INITIALIZED", "DEFAULT_FLOW" });
            // POLE is keyed by FID and has only a NAME column.
            Table(schema, "POLE", new[] { "NAME" }, new string[0], "FID");
            Table(schema, "TB_FEATURE_GROUP", new[] { "USER_FLAG", "DATE_CREATION" }, new[] { "FID_TEMPLATE", "SCALE_FACTOR", "ORIENTATION", "QUALITY", "Z", "IS_MIRROR" }, "FID");
            Table(schema, "TB_FEATURE_GROUP_FEATURE", new[] { "USER_FLAG", "DATE_CREATION" }, new[] { "FID_FEATURE_GROUP", "F_CLASS_ID", "FID_FEATURE", "FID_TEMPLATE_FEATURE" }, "FID");
            // Class IDs 7, 8 and 9; ID 7 is what the member rows store in F_CLASS_ID to point at
            // POLE.
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (7, 'POLE', 'Pole', 'T', 1, 0, 0, 1)");
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (8, 'TB_FEATURE_GROUP', 'Feature group', 'T', 1, 0, 0, 1)");
            Execute("insert into TB_DICTIONARY (F_CLASS_ID, F_CLASS_NAME, CAPTION, F_CLASS_TYPE, ACTIVE, READ_ONLY, TABLE_DOES_NOT_EXIST, TOPIC_ID) values (9, 'TB_FEATURE_GROUP_FEATURE', 'Feature group feature', 'T', 1, 0, 0, 1)");
            // Poles 1 to 3 are named P1 to P3.
            for (int fid = 1; fid <= 3; fid++)
                Execute("insert into POLE (FID, NAME) values (" + fid + ", 'P" + fid + "')");
            // Group 5 holds poles 1 and 2 through member rows 1 and 2; pole 3 belongs to no group.
            Execute("insert into TB_FEATURE_GROUP (FID, FID_TEMPLATE) values (5, 1)");
            Execute("insert into TB_FEATURE_GROUP_FEATURE (FID, FID_FEATURE_GROUP, F_CLASS_ID, FID_FEATURE) values (1, 5, 7, 1)");
            Execute("insert into TB_FEATURE_GROUP_FEATURE (FID, FID_FEATURE_GROUP, F_CLASS_ID, FID_FEATURE) values (2, 5, 7, 2)");
            // These lists are built on this connection after the tables and rows exist. A field
            // name that does not match makes GetField return null and the SetValue call throw.
            SetConnection("_featureClasses", Make(typeof(FeatureClasses)));
            SetConnection("_topics", Make(typeof(Topics)));
            SetConnection("_unitTypes", Make(typeof(UnitTypes)));
            SetConnection("_templateList", Make(typeof(Autodesk.Map.IM.Data.Doc.Templates.TemplateList)));
            SetConnection("_topologies", Make(typeof(Autodesk.Map.IM.Data.Doc.Topologies.TopologyList)));
            // Set last, since the rule engine and map logic are built from the connection once its
            // lists are in place.
            rules.RuleEngine = new RuleEngine(connection, Map.MapLogicService.GetInstance().CreateMapLogic(null, connection));
        }

        public void Dispose()
        {
            // The connections are closed and the pools cleared first, so SQLite lets go of the
            // files before File.Delete.
            connection.Dispose();
            sysConnection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
            File.Delete(sysFile.FileName);
        }

        private object Make(Type type)
        {
            // NonPublic is included so a constructor that takes the connection is found even if it
            // is not public.
            return Activator.CreateInstance(type, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null);
        }

        private void SetConnection(string field, object value)
        {
            typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(connection, value);
        }

        private static void Table(ISchemaInfo schema, string name, string[] textColumns, string[] numberColumns, string key = "ID")
        {
            // The key is a Number(10,0) column made first and also passed as the primary key,
            // giving a constraint such as POLE_PK. Text columns become Varchar2 of 100 and number
            // columns Number(10,0).
            var id = schema.CreateAttribute(key, false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        private void Execute(string sql)
        {
            // The command runs on the shared connection and returns nothing.
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        /// <summary>
        /// Looked up by name on each use, after the constructor has swapped in the feature class
        /// list.
        /// </summary>
        private FeatureClass Pole => connection.FeatureClasses["POLE"];

        /// <summary>The feature group list as the document plug-in registers it on the connection when the document opens.</summary>
        private void RegisterFeatureGroupList()
        {
            // The method is private and static, so it is called through reflection with the
            // connection, a new FeatureGroupList and false.
            typeof(Extensions).GetMethod("RegisterFeatureGroupList", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { connection, new FeatureGroupList(connection), false });
        }

        [Fact]
        public void DeletingAMemberOfAnInstanceWithoutADocumentMarksTheWholeInstanceForDeletion()
        {
            RegisterFeatureGroupList();
            // Pole 2 is a member of group 5, while pole 3 belongs to no group.
            var member = new FidCancelEventArgs(Pole, 2);
            var loner = new FidCancelEventArgs(Pole, 3);

            // Both features go through the before-rule in one call.
            rules.UpdateTemplateInstances_BD(new[] { member, loner });

            // Neither delete is cancelled, and group 5 is marked true, meaning the whole instance
            // is to be deleted.
            Assert.False(member.Cancel);
            Assert.False(loner.Cancel);
            Assert.True(rules.GetMark(5));
        }

        [Fact]
        public void AProtectedMemberIsDeletedAloneWithoutTouchingItsInstance()
        {
            RegisterFeatureGroupList();
            // With feature 2 protected, the rule deletes it without marking group 5, so GetMark
            // stays null.
            rules.ProtectFeatures(new long[] { 2 });
            var member = new FidCancelEventArgs(Pole, 2);
            rules.UpdateTemplateInstances_BD(new[] { member });
            Assert.False(member.Cancel);
            Assert.Null(rules.GetMark(5));
        }
        /// <summary>
        /// The scalar result is converted to long.
        /// </summary>
        private long Count(string sql)
        {
            using (var command = new Command(sql, connection))
                return Convert.ToInt64(command.ExecuteScalar());
        }

        [Fact]
        public void AfterTheMemberIsDeletedTheRestOfTheInstanceAndItsGroupGo()
        {
            RegisterFeatureGroupList();
            var before = new FidCancelEventArgs(Pole, 2);
            // The before-rule stores the group it found in the event args under rules.Key.
            rules.UpdateTemplateInstances_BD(new[] { before });
            // the member itself is deleted by the edit; what the before-rule stored goes on to the after-rule
            Execute("delete from POLE where FID = 2");
            object group;
            // The stored value must exist, or the after-rule would have nothing to act on.
            Assert.True(((IDataContainer)before).TryGetValue(rules.Key, out group));
            var after = new FidEventArgs(Pole, 2);
            ((IDataContainer)after).SetValue(rules.Key, group);

            // The after-rule deletes the rest of the instance (pole 1), group 5 and both member
            // rows.
            rules.UpdateTemplateInstances_AD(new[] { after });

            // Only pole 3, which was never in the group, is left.
            Assert.Equal(1, Count("select count(*) from POLE"));
            Assert.Equal(0, Count("select count(*) from TB_FEATURE_GROUP"));
            Assert.Equal(0, Count("select count(*) from TB_FEATURE_GROUP_FEATURE"));
        }

        [Fact]
        public void AnInstanceWithAMemberWhoseClassIsGoneRefusesTheEdit()
        {
            // Adds a third member row to group 5 that points at class 99, which TB_DICTIONARY does
            // not list.
            Execute("insert into TB_FEATURE_GROUP_FEATURE (FID, FID_FEATURE_GROUP, F_CLASS_ID, FID_FEATURE) values (3, 5, 99, 1)");
            RegisterFeatureGroupList();
            var member = new FidCancelEventArgs(Pole, 1);

            rules.UpdateTemplateInstances_BD(new[] { member });

            // The edit on pole 1 is cancelled because a member's class cannot be resolved, and
            // group 5 gets no mark.
            Assert.True(member.Cancel);
            Assert.Null(rules.GetMark(5));
        }
    }
}
