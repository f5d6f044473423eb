/*
 * Checks two things about the SQLite data model. Its factory is found through its plug-in file,
 * and deleting the system user removes the database file. The nested identifier carries only a
 * file name and hands out no database factory. The handler deletes the file without opening it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.DataModel.SqLite.Tests
{
    public class SqLiteDataModelTests
    {
        // The tbp files are listed once per process, so the plug-in folder (the build output, not the
        // test runner's shadow copy) is set before any test runs.
        static SqLiteDataModelTests()
        {
            TbpFile.DefaultDirectories = new[] { new FileInfo(new Uri(typeof(SqLiteDataModelFactory).Assembly.CodeBase).LocalPath).Directory };
        }

        [Fact]
        public void DataModelFindsTheSqLiteFactoryThroughItsPlugInFile()
        {
            var factory = DataModelFactory.GetInstance("SQLite");

            Assert.IsType<SqLiteDataModelFactory>(factory);
            Assert.IsType<SqLiteDataModelHandler>(factory.CreateDataModelHandler());
            Assert.Equal("SqLiteDatabaseInformation", factory.CreateDatabaseInformation().GetType().Name);
        }

        [Fact]
        public void DeletingTheSystemUserDeletesItsFile()
        {
            // GetTempFileName creates an empty file. The file therefore exists before the
            // deletion, and its absence afterwards is the handler's doing.
            var file = new SqliteFile { FileName = Path.GetTempFileName() };
            var handler = (SqLiteDataModelHandler)DataModelFactory.GetInstance("SQLite").CreateDataModelHandler();

            // The handler gets only the file identifier, with null for the two other arguments.
            // The message it returns is shown if it reports failure.
            Assert.True(handler.DeleteSystemUser(null, file, null, out var message), message);
            Assert.False(File.Exists(file.FileName));
        }

        // A file identifier that names the file only; the deletion opens no connection to it.
        private class SqliteFile : ConnectionIdentifier.SQLite
        {
            /// <summary>
            /// With no factory, no database connection can be built from this identifier.
            /// </summary>
            public override CommonDbFactory Factory => null;
            public override string LocalizedConnectionType => "SQLite";
            public override string FdoProviderName => "OSGeo.SQLite";
            public override string FdoSchemaName => "Default";
            /// <summary>
            /// The FDO properties carry the file name under the key File and nothing else.
            /// </summary>
            public override KeyValuePair<string, string>[] BuildFdoConnectionProperties() =>
                new[] { new KeyValuePair<string, string>("File", FileName) };
            public override void LoadFdoConnectionProperties(IEnumerable<KeyValuePair<string, string>> namesAndValues) { }
            /// <summary>
            /// A clone copies the file name into a new identifier; Clear empties the name.
            /// </summary>
            public override ConnectionIdentifier Clone() => new SqliteFile { FileName = FileName };
            public override void Clear() => FileName = string.Empty;
        }
    }
}
