using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.Water.DataModel;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Water.Tests
{
    /// <summary>
    /// The water module's update steps on a document the test makes.
    /// </summary>
    public class WaterDataModelTests : IDisposable
    {
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static WaterDataModelTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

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
            File.Delete(identifier.FileName);
        }

        [Fact]
        public void TheReportStep_WithoutTheInstalledReportFolder_FailsTheUpdate()
        {
            // The reports are installed beside the program, in ..\Template\Modules\Water\Report; the
            // test folder has none, so the update stops instead of importing nothing.
            var step = new Version40002();
            step.Init(connection, null, null);
            var ex = Assert.Throws<FileNotFoundException>(() => step.UpdateStructure());
            Assert.Equal("Unable to find any report.", ex.Message);
        }
    }
}
