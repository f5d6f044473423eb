/*
 * Checks two things about the Oracle data model. Its factory is reached through its plug-in file,
 * and the package lookup finds a jar lying in the current folder. The static constructor points
 * the tbp search at the folder holding the Oracle assembly. The second test changes the process's
 * current directory, so it puts the old one back in a finally block.
 */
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
            // CodeBase is a file URI; Uri.LocalPath turns it into a path, and that path's
            // directory becomes the tbp search folder.
            TbpFile.DefaultDirectories = new[] { new FileInfo(new Uri(typeof(OracleDataModelFactory).Assembly.CodeBase).LocalPath).Directory };
        }

        [Fact]
        public void DataModelFindsTheOracleFactoryThroughItsPlugInFile()
        {
            // The factory is found by the name Oracle among the plug-in files of that folder, and
            // it creates the handler and database-information types named in the asserts.
            var factory = DataModelFactory.GetInstance("Oracle");

            Assert.IsType<OracleDataModelFactory>(factory);
            Assert.IsType<OracleDataModelHandler>(factory.CreateDataModelHandler());
            Assert.IsType<OracleDatabaseInformation>(factory.CreateDatabaseInformation());
        }

        [Fact]
        public void PackageInTheCurrentFolderIsHandedOnWithItsFullPath()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "EnterprisePackage.jar"), "");
            string previous = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = folder;
                // GetJarFiles is private and static on a non-public type, so it is reached by
                // reflection.
                var getJarFiles = typeof(OracleDataModelFactory).Assembly.GetType("Autodesk.Map.IM.DataModel.Oracle.ProcessCommandSupport")
                    .GetMethod("GetJarFiles", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                // The method takes two by-reference parameters. Invoke writes their final values
                // back into this array, so args[0] holds the path that was found.
                var args = new object[2];
                Assert.True((bool)getJarFiles.Invoke(null, args));
                Assert.Equal(Path.Combine(folder, "EnterprisePackage.jar"), args[0]);
            }
            finally
            {
                // The old directory is restored before the folder is deleted, so the process is no
                // longer working in a directory that is being removed.
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }
    }
}
