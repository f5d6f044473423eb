using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.WasteWater.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The module's update plug-ins for the main and the import document, as the structure update finds them through the
    /// module's plug-in file, and the steps each of them runs by the document type its steps carry.
    /// </summary>
    public class WasteWaterUpdatePlugInTests : IDisposable
    {
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static WasteWaterUpdatePlugInTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public WasteWaterUpdatePlugInTests()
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
        public void TheStructureUpdateFindsBothPlugIns_AndOffersTheImportDocumentsOnlyInEnterpriseMode()
        {
            var plugIns = UpdatePlugInHandler.GetUpdatePlugIns(connection, Guid.Empty, null, p => p is WasteWaterUpdatePlugIn, e => true);
            var main = plugIns.Single(p => p.GetType() == typeof(WasteWaterUpdatePlugIn));
            var import = Assert.IsType<WasteWaterUpdatePlugInForImportDocument>(plugIns.Single(p => p is WasteWaterUpdatePlugInForImportDocument));
            Assert.Same(connection, main.TBConnection);
            Assert.Equal("2.2.20", import.DataModelCode.ToString());
            Assert.Equal("Waste Water Import", import.DataModelCodeText);
            // an SQLite document is no enterprise document
            Assert.False(import.IsModuleAvailable(connection.Identifier));
            // The plug-ins' step lists are read from the module's types (GetConventionalStructureVersions), which Mono
            // cannot list here: the module's WPF pages fail to load without WPF (BUILD.md).
        }

        [Fact]
        public void The50002Step_SetsImportsBetweenMatchingAndConflictsResolvedBackToMatching()
        {
            using (var command = new Autodesk.Map.IM.Data.Provider.Command("create table WW_IMPORT (FID integer primary key, STEPS_COMPLETED integer)", connection))
                command.ExecuteNonQuery();
            // the document's settings, which tell whether it is job enabled (it is not)
            using (var command = new Autodesk.Map.IM.Data.Provider.Command("create table TB_INFO (ID integer primary key, PARAM varchar(50), VALUE_CHAR varchar(50), VALUE_NUMBER real, COMMENTARY varchar(50))", connection))
                command.ExecuteNonQuery();
            using (var command = new Autodesk.Map.IM.Data.Provider.Command("insert into WW_IMPORT (FID, STEPS_COMPLETED) values (1, 10), (2, 20), (3, 30), (4, 40)", connection))
                command.ExecuteNonQuery();
            var step = new Version50002();
            step.Init(connection, null, null);
            step.UpdateStructure(null);

            using (var command = new Autodesk.Map.IM.Data.Provider.Command("select STEPS_COMPLETED from WW_IMPORT order by FID", connection))
            using (var reader = command.ExecuteReader())
            {
                var steps = new System.Collections.Generic.List<long>();
                while (reader.Read())
                    steps.Add(reader.GetInt64(0));
                // 'Data in Jobs' (30) goes back to the matched features (20); the old 'Conflicts Resolved' (40) stays
                Assert.Equal(new long[] { 10, 20, 20, 40 }, steps);
            }
        }
    }
}
