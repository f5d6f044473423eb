using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL;
using Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Common;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricNA.Tests
{
    /// <summary>
    /// The electric NA module joins through its plug-in file: the update steps reach the module's
    /// data-model factory by module name and database type.
    /// </summary>
    public class ElectricNADataModelTests : IDisposable
    {
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static ElectricNADataModelTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ElectricNADataModelTests()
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
        public void TheFactoryIsFoundThroughThePlugInFile_AndHandsOutTheCommonSteps()
        {
            var factory = ModulesDataModelFactory.GetInstance<ElectricNADataModelFactory>(connection, "ElectricNA");
            Assert.IsType<ElectricNADataModelFactory>(factory);
            Assert.IsType<CommonVersion20025>(factory.GetVersion20025());
            Assert.IsType<CommonVersion30004>(factory.GetVersion30004());
            Assert.IsType<CommonVersion30010>(factory.GetVersion30010());
            Assert.IsType<CommonVersion40002>(factory.GetVersion40002());
        }

        [Fact]
        public void AnOracleDocumentGetsTheOracleStepsThroughThePlugInFile()
        {
            var factory = ModulesDataModelFactory.GetInstance<ElectricNADataModelFactory>("Oracle", "ElectricNA");
            Assert.IsType<Autodesk.Map.IM.Modules.ElectricNA.DataModel.DAL.Oracle.OracleElectricNADataModelFactory>(factory);
            // The Oracle steps replace the common ones that write the PL/SQL packages and views.
            Assert.IsNotType<CommonVersion30004>(factory.GetVersion30004());
            Assert.IsNotType<CommonVersion30010>(factory.GetVersion30010());
        }

        [Fact]
        public void TheStepTakenFromTheFactoryRunsOnTheDocument()
        {
            var step = new Version30010();
            step.Init(connection, null, null);
            // The step reaches the common 3.0.10 step through the registered factory, which leaves the document as it is.
            step.UpdateStructure();
        }
    }
}
