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
using Autodesk.Map.IM.Modules.Electric.Common.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.Modules.Electric.Common.Tests
{
    /// <summary>
    /// The path from the initial job state to Live that the electric structure updates check before they change data
    /// and then replay on their migration job, on job states and transitions of an SQLite document.
    /// </summary>
    public class MergeJobToLiveHelperTests : IDisposable
    {
        private readonly SqliteFile file = SqliteFile.CreateNew();
        private readonly TBConnection connection;

        static MergeJobToLiveHelperTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public MergeJobToLiveHelperTests()
        {
            connection = new TBConnection(file, new SysConnection(file));
            connection.OpenSimple();
            Table("TB_JOB_STATE", new[] { "NAME", "DESCRIPTION" }, new[] { "INITIAL_STATE", "FEATURES_EDITABLE", "USE_JOBID" });
            Table("TB_JOB_STATE_TRANSITION", new[] { "TRANSITION_TYPE", "TRANSITION_DIRECTION", "PASSWORD" }, new[] { "PREDECESSOR_ID", "SUCCESSOR_ID" });
            foreach (var state in new[] { "1, 'Live', 0", "2, 'Open', 1", "3, 'Review', 0", "4, 'Draft', 0" })
                Execute("insert into TB_JOB_STATE (ID, NAME, INITIAL_STATE) values (" + state + ")");
        }

        public void Dispose()
        {
            connection.Dispose();
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(file.FileName);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        private void Table(string name, string[] textColumns, string[] numberColumns)
        {
            ISchemaInfo schema = connection.GetSchemaInfo();
            var id = schema.CreateAttribute("ID", false, DataType.Number, 10, 0, null, null);
            var attributes = new List<IAttribute> { id };
            attributes.AddRange(textColumns.Select(c => schema.CreateAttribute(c, true, DataType.Varchar2, null, null, 100, null)));
            attributes.AddRange(numberColumns.Select(c => schema.CreateAttribute(c, true, DataType.Number, 10, 0, null, null)));
            schema.CreateTable(name, attributes, name + "_PK", new[] { id }, null);
        }

        /// <summary>
        /// Adds the transitions (id, from, to), reads the job states and transitions afresh, as loading the meta tables
        /// does, and returns the transitions of the path that the helper found.
        /// </summary>
        private List<JobStateTransition> Path(params string[] transitions)
        {
            foreach (string transition in transitions)
                Execute("insert into TB_JOB_STATE_TRANSITION (ID, PREDECESSOR_ID, SUCCESSOR_ID, TRANSITION_TYPE, TRANSITION_DIRECTION) values (" + transition + ", 'N', 'F')");
            foreach (var field in new[] { "_jobStates", "_jobStateTransitionList" })
            {
                var list = typeof(TBConnection).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance);
                list.SetValue(connection, Activator.CreateInstance(list.FieldType, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new object[] { connection }, null));
            }
            var structure = new DocumentStructure();
            structure.Init(connection, null, null);
            var helper = new MergeJobToLiveHelper(structure);
            helper.ValidateOpenToLivePath();
            return (List<JobStateTransition>)typeof(MergeJobToLiveHelper).GetField("transitions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(helper);
        }

        [Fact]
        public void ThePathToLiveFollowsTheTransitionsForwardOnly()
        {
            // Review leads to Open and to Live, Open leads nowhere: Live is reached only by going back along Review -> Open
            Assert.Throws<StructureUpdateException>(() => Path("1, 3, 2", "2, 3, 1", "3, 4, 3"));

            // with Open -> Review the path runs Open, Review, Live
            var path = Path("4, 2, 3");
            Assert.Equal(new[] { "Review", "Live" }, path.Select(t => t.SuccessorState.Name));
            Assert.Equal(new[] { "Open", "Review" }, path.Select(t => t.PredecessorState.Name));
        }
    }
}
