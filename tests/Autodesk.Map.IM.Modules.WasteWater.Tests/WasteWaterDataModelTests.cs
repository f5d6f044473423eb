using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.WasteWater.DataModel;
using Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL;
using Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL.Common;
using Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL.Oracle;
using Autodesk.Map.IM.Modules.WasteWater.DataModel.DAL.SqLite;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The waste-water module's update steps on a document the test makes: the factories are
    /// found through the module's plug-in file by database type.
    /// </summary>
    public class WasteWaterDataModelTests : IDisposable
    {
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static WasteWaterDataModelTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public WasteWaterDataModelTests()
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
        public void TheFactoriesAreFoundThroughThePlugInFile_ByDatabaseType()
        {
            Assert.IsType<OracleWasteWaterDataModelFactory>(ModulesDataModelFactory.GetInstance("Oracle", "WasteWater"));
            Assert.IsType<SqLiteWasteWaterDataModelFactory>(ModulesDataModelFactory.GetInstance<WasteWaterDataModelFactory>(connection, "WasteWater"));
            // A database type with no factory of its own takes the common one.
            Assert.IsType<WasteWaterDataModelFactory>(ModulesDataModelFactory.GetInstance("PostgreSQL", "WasteWater"));
            Assert.Equal("OracleVersion30001", ModulesDataModelFactory.GetInstance<WasteWaterDataModelFactory>("Oracle", "WasteWater").GetVersion30001().GetType().Name);
        }

        [Fact]
        public void TheStepTakenFromTheFactoryRunsOnTheDocument()
        {
            Assert.IsType<CommonVersion30001>(ModulesDataModelFactory.GetInstance<WasteWaterDataModelFactory>(connection, "WasteWater").GetVersion30001());
            var step = new Version30001();
            step.Init(connection, null, null);
            // The SQLite document reaches the common 3.0.1 step, which leaves it as it is.
            step.UpdateStructure();
        }
    }
}
