/*
 * Checks how the structure-update forms are wired into the product, using a test-folder tbp file
 * and a fresh SQLite database. The static constructor makes tbp lookups resolve to the folder the
 * tests run from. One test registers the document plug-in that the shipped tbp names and creates
 * it. The other two check that an update handler with no update plug-ins shows nothing, and that a
 * null handler or null arguments are refused. Each database test deletes its file in a finally
 * block.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Interfaces;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Update.Forms.Tests
{
    public class StructureUpdateTests
    {
        /// <summary>
        /// An empty host, needed only to build the PlugIns collection in the registration test.
        /// </summary>
        private class Host : IPlugInHost
        {
        }

        /// <summary>
        /// Runs once before the first test in this class. It sets the product only while it is
        /// still unknown, so a value another test class set earlier is kept.
        /// </summary>
        static StructureUpdateTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void TheShippedTbpRegistersTheStructureUpdateAsADocumentPlugIn()
        {
            // Reads the tbp file copied next to the test assembly, which is also the default
            // lookup folder set above.
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Update.Forms.tbp")));
            var plugIns = new PlugIns(new Host());
            foreach (var definition in file.GetPlugInDefinitions(PlugInType.DocumentPlugIn, true))
                plugIns.Add(new PlugIn(definition));

            // Assert.Single fails unless the tbp yields exactly one document plug-in definition,
            // and the instance it creates must be a DocumentPlugIn.
            Assert.IsType<DocumentPlugIn>(Assert.Single(plugIns.Cast<PlugIn>()).CreateInstance());
        }

        [Fact]
        public void ShowUpdateDialog_ShowsNothingForADocumentWithoutUpdatePlugIns()
        {
            // A new, empty SQLite database; the finally block deletes its file.
            var identifier = SqliteFile.CreateNew();
            try
            {
                using (var connection = new TBConnection(identifier, new SysConnection(identifier)))
                using (var handler = new UpdatePlugInHandler(connection, null))
                {
                    // The connection must be open before the handler can look up updates.
                    connection.OpenSimple();
                    // no tbp beside the tests names an update plug-in, so the dialog has nothing to list and stays closed
                    handler.ShowUpdateDialog();
                    Assert.Empty(handler.AllStructureUpdatePlugIns);
                    Assert.False(handler.HasOpenUpdates);
                }
            }
            finally
            {
                // Pooled SQLite connections can keep the file open, so the pools are cleared
                // before the delete.
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                File.Delete(identifier.FileName);
            }
        }

        [Fact]
        public void ShowUpdateDialog_RefusesAMissingHandlerOrVersionGraph()
        {
            // The extension overload refuses a null handler.
            Assert.Throws<ArgumentNullException>(() => Extensions.ShowUpdateDialog(null));
            var identifier = SqliteFile.CreateNew();
            try
            {
                using (var connection = new TBConnection(identifier, new SysConnection(identifier)))
                using (var handler = new UpdatePlugInHandler(connection, null))
                {
                    // The two-argument overload refuses null arguments, even on a valid handler.
                    Assert.Throws<ArgumentNullException>(() => handler.ShowUpdateDialog(null, null));
                }
            }
            finally
            {
                File.Delete(identifier.FileName);
            }
        }
    }
}
