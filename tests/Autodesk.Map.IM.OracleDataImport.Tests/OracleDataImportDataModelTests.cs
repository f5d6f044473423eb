using System;
using System.IO;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.OracleDataImport.DataModel;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.OracleDataImport.Tests
{
    /// <summary>
    /// The import's data model, which the New dialog offers on Oracle only, installed into a new document by the
    /// structure update: the import asks for that extension before it starts.
    /// </summary>
    public class OracleDataImportDataModelTests : IDisposable
    {
        private readonly NewDocument document;

        static OracleDataImportDataModelTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public OracleDataImportDataModelTests()
        {
            document = new NewDocument();
        }

        public void Dispose() => document.Dispose();

        [Fact]
        public void WithTheModelInstalledTheImportCanStart()
        {
            string message;
            Assert.False(MigrationManager.CanBeInstantiated(document.Connection, out message));

            document.Install<StructureUpdatePlugIn>();

            Assert.True(MigrationManager.CanBeInstantiated(document.Connection, out message));
            Assert.True(document.Connection.GetSchemaInfo().TryGetTable("TB_MIG_MAPPING_TABLE", out _));
        }
    }
}
