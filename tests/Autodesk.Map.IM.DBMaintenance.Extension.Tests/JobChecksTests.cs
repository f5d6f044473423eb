using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.DBMaintenance.Extension.Tests
{
    /// <summary>
    /// The job checks extend database maintenance through their own plug-in file; they check the
    /// job versions of an Oracle document with jobs.
    /// </summary>
    public class JobChecksTests : IDisposable
    {
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static JobChecksTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public JobChecksTests()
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

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void TheChecksAreFoundThroughTheirPlugInFile_AndTheJobChecksLeftOutOfADocumentWithoutOracleJobs()
        {
            var definitions = TbpFile.GetTbpFiles()
                .SelectMany(f => f.GetPlugInDefinitions(PlugInType.DBMaintenanceCheck))
                .Select(d => d.CreateInstance(d.GetOrLoadAssembly()).GetType())
                .ToList();
            Assert.Contains(typeof(Jobs), definitions);
            Assert.Contains(typeof(JobVersion), definitions);
            Assert.Contains(typeof(DataModel), definitions);
            // A document whose settings name no feature locking has no jobs.
            Execute("create table TB_INFO (ID integer primary key, PARAM varchar(50), VALUE_CHAR varchar(50), VALUE_NUMBER real, COMMENTARY varchar(50))");

            var controller = new Controller(connection);

            Assert.DoesNotContain(controller.Checks, c => c is Jobs || c is JobVersion);
            // The data model check applies to every document.
            Assert.Contains(controller.Checks, c => c is DataModel);
            Assert.NotEmpty(controller.Checks);
        }

        [Fact]
        public void JobVersion_WithoutAColumnPrecision_ReportsTheMetaDataItCouldNotRead()
        {
            Execute("create table TB_JOB_VERSION (FID integer, JOB_VERSION integer)");
            var check = new JobVersion { Connection = connection };

            check.Analyze(new DummyStatusDisplay());

            var result = Assert.Single(check.Results);
            Assert.Equal(JobVersion.Issue.JobVersionThreshold, result.Issue);
            Assert.Contains("TB_JOB_VERSION", (string)result.Values.Single());
        }
    }
}
