using System;
using System.IO;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.DataModel.Oracle.Tests
{
    public class OracleDataModelTests
    {
        // The tbp files are listed once per process, so the plug-in folder (the build output, not the
        // test runner's shadow copy) is set before any test runs.
        static OracleDataModelTests()
        {
            TbpFile.DefaultDirectories = new[] { new FileInfo(new Uri(typeof(OracleDataModelFactory).Assembly.CodeBase).LocalPath).Directory };
        }

        [Fact]
        public void DataModelFindsTheOracleFactoryThroughItsPlugInFile()
        {
            var factory = DataModelFactory.GetInstance("Oracle");

            Assert.IsType<OracleDataModelFactory>(factory);
            Assert.IsType<OracleDataModelHandler>(factory.CreateDataModelHandler());
            Assert.IsType<OracleDatabaseInformation>(factory.CreateDatabaseInformation());
        }
    }
}
