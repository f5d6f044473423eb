/*
 * Checks the two ways the intersection is reached: through its tbp file and through a factory
 * chosen per database type. The tbp next to the test assembly must define exactly one document
 * structure update plug-in, and that plug-in must create an IntersectionUpdatePlugIn.
 * IntersectionFactoryService.Instance hands out factories keyed by the DatabaseType of an
 * identifier. TestIdentifier supplies only such a type, so the service can be asked without a real
 * database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Intersection.DAL;
using Autodesk.Map.IM.Intersection.DAL.Oracle;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Intersection.Tests
{
    /// <summary>
    /// The intersection joins the program through its plug-in file (the structure update plug-in
    /// that runs the checks on job changes) and picks its data access per database type.
    /// </summary>
    public class IntersectionJoinTests
    {
        /// <summary>
        /// Single throws if the tbp defines no such plug-in or more than one.
        /// </summary>
        [Fact]
        public void ThePlugInFileCreatesTheIntersectionUpdatePlugIn()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Intersection.tbp")));
            var definition = file.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn).Single();

            // A new instance has no data model code.
            var plugIn = Assert.IsType<IntersectionUpdatePlugIn>(new PlugIn(definition).CreateInstance());
            Assert.Null(plugIn.DataModelCode);
        }

        [Fact]
        public void ADatabaseTypeWithoutItsOwnFactoryGetsTheDefaultIntersectionAndARegisteredOneKeepsItsFirst()
        {
            // An unregistered type falls back to the default factory.
            var service = IntersectionFactoryService.Instance;
            Assert.IsType<DefaultIntersectionFactory>(service.GetFactory(new TestIdentifier("IntersectionTests.Unregistered")));

            var first = new DefaultIntersectionFactory();
            // After registering, the same object comes back. A second registration of the type
            // throws InvalidOperationException and leaves the first in place.
            service.Register("IntersectionTests.Registered", first);
            Assert.Same(first, service.GetFactory(new TestIdentifier("IntersectionTests.Registered")));
            Assert.Throws<InvalidOperationException>(() => service.Register("IntersectionTests.Registered", new DefaultIntersectionFactory()));
            Assert.Same(first, service.GetFactory(new TestIdentifier("IntersectionTests.Registered")));

            // Null for the type name, for the factory or for the identifier throws
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => service.Register(null, first));
            Assert.Throws<ArgumentNullException>(() => service.Register("x", null));
            Assert.Throws<ArgumentNullException>(() => service.GetFactory(null));
        }

        [Fact]
        public void LoadingTheDatabasePlugInsPutsTheOracleIntersectionFactoryOnTheService()
        {
            // The tbp files are looked up in the test output folder. Loading the database plug-ins
            // registers the Oracle factory under the type "Oracle".
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
            PlugInSupport.EnsurePlugInsLoaded(PlugInType.Type_Database);

            Assert.IsType<OracleIntersectionFactory>(IntersectionFactoryService.Instance.GetFactory(new TestIdentifier("Oracle")));
        }

        /// <summary>
        /// An SQLite identifier whose DatabaseType is whatever the test passes in. Factory throws,
        /// so GetFactory must get by on DatabaseType alone for these tests to pass.
        /// </summary>
        private class TestIdentifier : ConnectionIdentifier.SQLite
        {
            private readonly string databaseType;
            public TestIdentifier(string databaseType) { this.databaseType = databaseType; }
            public override string DatabaseType => databaseType;
            public override CommonDbFactory Factory => throw new NotSupportedException();
            public override string FdoProviderName => "OSGeo.SQLite";
            public override string FdoSchemaName => "Default";
            public override string LocalizedConnectionType => "SQLite";
            public override void Clear() { }
            public override KeyValuePair<string, string>[] BuildFdoConnectionProperties() => new KeyValuePair<string, string>[0];
            public override void LoadFdoConnectionProperties(IEnumerable<KeyValuePair<string, string>> namesAndValues) { }
            /// <summary>
            /// The clone keeps the database type.
            /// </summary>
            public override ConnectionIdentifier Clone() => new TestIdentifier(databaseType);
        }
    }
}
