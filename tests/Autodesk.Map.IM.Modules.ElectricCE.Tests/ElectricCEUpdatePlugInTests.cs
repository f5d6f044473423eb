/*
 * Checks, on a new SQLite document made for each test, that the CE module's plug-in file names one
 * structure update plug-in and that its conventional steps come back in ascending version order.
 * The static constructor points the plug-in file reader at the test folder before any test runs.
 * The constructor opens the document simply, and Dispose closes it, clears the SQLite pools and
 * deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Modules.ElectricCE.DataModel;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using PlugInType = Autodesk.Map.IM.TbpReader.PlugInType;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricCE.Tests
{
    /// <summary>
    /// The CE update plug-in, found through the module's plug-in file: its conventional steps, in version order.
    /// </summary>
    public class ElectricCEUpdatePlugInTests : IDisposable
    {
        private readonly SqliteFile identifier;
        private readonly TBConnection connection;

        static ElectricCEUpdatePlugInTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        public ElectricCEUpdatePlugInTests()
        {
            identifier = SqliteFile.CreateNew();
            connection = new TBConnection(identifier, new SysConnection(identifier));
            connection.OpenSimple();
        }

        public void Dispose()
        {
            connection.Dispose();
            // Pooled SQLite connections can keep the file open, so the pools are cleared before
            // the file is deleted.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            File.Delete(identifier.FileName);
        }

        private void Execute(string sql)
        {
            using (var command = new Command(sql, connection))
                command.ExecuteNonQuery();
        }

        [Fact]
        public void ThePlugInFileNamesTheCEUpdatePlugIn_WithItsStepsInVersionOrder()
        {
            // the plug-in file names the update plug-in (its Init reads the data model code from the genx resource)
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Modules.ElectricCE.tbp")));
            // Single fails the test unless the file holds exactly one definition of this type.
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn).Single();
            var plugIn = Assert.IsType<ElectricCEUpdatePlugIn>(new Autodesk.Map.IM.Forms.PlugIn(definition).CreateInstance());
            // The step list comes from a non-public method reached by reflection, and the result
            // is cast to the step collection type.
            var steps = (ICollection<DocumentStructureUpdateVersionBase>)typeof(ElectricCEUpdatePlugIn)
                .GetMethod("GetConventionalStructureVersions", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugIn, null);
            // the steps of another version (1.0.6, 2.0.38) stay out; the others follow one another in version order
            Assert.Equal(42, steps.Count);
            Assert.DoesNotContain(steps, v => v.Version.ToString() == "1.0.6");
            // Compares the versions with a sorted copy of themselves. A list 1.0.0, 1.0.2, 1.0.1
            // sorts to 1.0.0, 1.0.1, 1.0.2, and the two no longer match.
            Assert.Equal(steps.Select(v => v.Version).OrderBy(v => v), steps.Select(v => v.Version));
            Assert.Contains(steps, v => v is Version20050);
        }
    }
}
