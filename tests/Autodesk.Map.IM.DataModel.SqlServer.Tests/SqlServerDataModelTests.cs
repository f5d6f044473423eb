using System;
using System.IO;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.DataModel.SqlServer.Tests
{
    public class SqlServerDataModelTests
    {
        // The tbp files are listed once per process, so the plug-in folder (the build output, not the
        // test runner's shadow copy) is set before any test runs.
        static SqlServerDataModelTests()
        {
            TbpFile.DefaultDirectories = new[] { new FileInfo(new Uri(typeof(SqlServerDataModelFactory).Assembly.CodeBase).LocalPath).Directory };
        }

        [Fact]
        public void DataModelFindsTheSqlServerFactoryThroughItsPlugInFile()
        {
            var factory = DataModelFactory.GetInstance("SQL Server");

            Assert.IsType<SqlServerDataModelFactory>(factory);
            Assert.IsType<SqlServerDataModelHandler>(factory.CreateDataModelHandler());
        }
    }
}
