using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.OracleDataImport.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.OracleDataImport.Tests
{
    /// <summary>
    /// The update plug-in that creates the import's tables comes from the part's plug-in file, is an
    /// extension, and is offered on Oracle connections only.
    /// </summary>
    public class StructureUpdatePlugInTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheImportsUpdateWhichIsNotOfferedOnSqlite()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.OracleDataImport.tbp")));
            var plugIn = Assert.IsType<StructureUpdatePlugIn>(file.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn)
                .Select(d => new Autodesk.Map.IM.Forms.PlugIn(d).CreateInstance()).Single());
            Assert.Equal(CategoryType.Extension, plugIn.Category());
            Assert.False(plugIn.IsModuleAvailable(SqliteFile.CreateNew()));
        }
    }
}
