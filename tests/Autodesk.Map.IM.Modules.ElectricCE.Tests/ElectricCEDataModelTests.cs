using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.Common.DataModel;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Common;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel.DAL.Oracle;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricCE.Tests
{
    /// <summary>
    /// The electric CE module joins through its plug-in file: the update steps reach the module's
    /// data-model factory by module name and database type.
    /// </summary>
    public class ElectricCEDataModelTests : IDisposable
    {
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static ElectricCEDataModelTests()
        {
            // The installation points the plug-in reader at the program folder; here that is the test's own folder.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ElectricCEDataModelTests()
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
            var factory = ModulesDataModelFactory.GetInstance<ElectricCEDataModelFactory>(connection, "ElectricCE");
            Assert.IsType<ElectricCEDataModelFactory>(factory);
            Assert.IsType<CommonVersion10014>(factory.GetVersion10014());
            Assert.IsType<CommonVersion20002>(factory.GetVersion20002());
            Assert.IsType<CommonVersion20010>(factory.GetVersion20010());
        }

        [Fact]
        public void AnOracleDocumentGetsTheOracleFactory_WhoseStepsInstallThePackageFirst()
        {
            var factory = ModulesDataModelFactory.GetInstance<ElectricCEDataModelFactory>("Oracle", "ElectricCE");
            Assert.IsType<OracleElectricCEDataModelFactory>(factory);
            // 1.0.14 and 2.0.2 replace the common structure update; 2.0.10 stands on its own.
            Assert.NotEqual(typeof(CommonVersion10014), Assert.IsAssignableFrom<CommonVersion10014>(factory.GetVersion10014()).GetType());
            Assert.NotEqual(typeof(CommonVersion20002), Assert.IsAssignableFrom<CommonVersion20002>(factory.GetVersion20002()).GetType());
            Assert.IsNotType<CommonVersion20010>(factory.GetVersion20010());
        }

        [Fact]
        public void TheStepTakenFromTheFactoryRunsOnTheDocument()
        {
            var step = new Version20010();
            step.Init(connection, null, null);
            // The step reaches the common 2.0.10 step through the registered factory, which leaves the document as it is.
            step.UpdateStructure();
        }
    }
}
