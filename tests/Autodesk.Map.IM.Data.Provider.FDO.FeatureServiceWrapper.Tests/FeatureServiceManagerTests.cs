/*
 * Tests the feature service manager reached through FeatureServiceManagerFactory.Instance. Stub
 * feature services are registered by invoking their plug-in init methods with a generated tbp
 * definition, the way a plug-in loader would. The tests then check which registered service is
 * current and which identifiers it hands out. Other tests open and close a feature-source
 * connection over the SQLite provider and check that an unknown provider is refused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper;
using Autodesk.Map.IM.TbpReader;
using Microsoft.Data.Sqlite;
using OSGeo.MisaLor;
using Xunit;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Tests
{
    public class FeatureServiceManagerTests
    {
        /// <summary>
        /// The stub returns null for the resource and feature services, so only its type,
        /// identifier prefix and priority matter to the manager in these tests.
        /// </summary>
        private class TestFeatureService : AbstractFeatureService
        {
            private readonly FeatureServiceType type;
            private readonly string prefix;

            public TestFeatureService(FeatureServiceType type, string prefix)
            {
                this.type = type;
                this.prefix = prefix;
            }

            protected override FeatureServiceType FeatureServiceType { get { return type; } }
            public override MgResourceService ResourceService { get { return null; } }
            public override MgFeatureService FeatureService { get { return null; } }
            public override string FeatureResourceIdPrefix { get { return prefix; } }
            public override bool NeedsNewXml { get { return false; } }
            public override bool UseFdoConnection { get { return true; } }
            public override bool IsNestedTransaction(MgTransaction transaction) { return false; }
            /// <summary>
            /// Builds the identifier directly from the given id, with no translation.
            /// </summary>
            public override MgResourceIdentifier GetTranslatedFeatureSourceIdentifer(string id) { return new MgResourceIdentifier(id); }
        }

        /// <summary>Runs the plug-in's init methods with its definition, as the plug-in loader does.</summary>
        private static void Initialize(object plugIn, PlugInDefinition definition)
        {
            // Searches public and non-public instance methods, including those marked by an
            // inherited PlugInInitAttribute. Each match is invoked with the definition, and an
            // exception it throws reaches the caller wrapped in a TargetInvocationException.
            foreach (MethodInfo method in plugIn.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(m => m.IsDefined(typeof(PlugInInitAttribute), true)))
            {
                method.Invoke(plugIn, new object[] { definition });
            }
        }

        /// <summary>
        /// Only the Priority attribute varies between calls, and it decides which registered
        /// service becomes current.
        /// </summary>
        private static PlugInDefinition Definition(int priority)
        {
            XElement item = new XElement("Item", new XAttribute("Type", "FeatureService"), new XAttribute("Namespace", "N"),
                new XAttribute("Class", "C"), new XAttribute("Priority", priority));
            return new PlugInDefinition(new FileInfo("services.tbp"), item, new Dictionary<string, string> { { "Assembly", "A.dll" } });
        }

        [Fact]
        public void FeatureServicesRegisterThroughTheirPlugInAndTheHighestPriorityIsCurrent()
        {
            TestFeatureService low = new TestFeatureService(FeatureServiceType.MisaLor, "Session:low//");
            TestFeatureService high = new TestFeatureService(FeatureServiceType.Standalone, "Library://Standalone/");
            // The low-priority service registers first, so the current service has to be chosen by
            // priority and not by registration order.
            Initialize(low, Definition(1));
            Initialize(high, Definition(5));

            // Priority 5 beats priority 1, so the standalone service is current.
            Assert.Same(high, FeatureServiceManagerFactory.Instance.CurrentFeatureService);
            Assert.Equal(FeatureServiceType.Standalone, FeatureServiceManagerFactory.Instance.CurrentFeatureServiceType);
            // The identifier starts with the current service's prefix and ends in
            // ".FeatureSource". A second call must give a different identifier.
            string id = FeatureServiceManagerFactory.Instance.GetUniqueIdentifier().ToString();
            Assert.StartsWith("Library://Standalone/", id);
            Assert.EndsWith(".FeatureSource", id);
            Assert.NotEqual(id, FeatureServiceManagerFactory.Instance.GetUniqueIdentifier().ToString());

            // A null definition is refused with ArgumentNullException, which reflection wraps.
            TargetInvocationException refused = Assert.Throws<TargetInvocationException>(() => Initialize(low, null));
            Assert.IsType<ArgumentNullException>(refused.InnerException);
        }

        [Fact]
        public void AFeatureSourceConnectionOpensOverItsProviderAndTheProviderIsAsked()
        {
            // The file is created empty through Microsoft.Data.Sqlite. Pooling=False keeps a pool
            // from holding the file open after disposal, so the delete in finally can succeed.
            string file = Path.Combine(Path.GetTempPath(), "FeatureServiceManagerTests_" + Guid.NewGuid().ToString("N") + ".sqlite");
            using (SqliteConnection create = new SqliteConnection("Data Source=" + file + ";Pooling=False"))
                create.Open();
            try
            {
                MgResourceIdentifier id = new MgResourceIdentifier("Library://Test/Parcels.FeatureSource");

                // Connection properties are passed as "name=value" strings in an ArrayList.
                Assert.True(FeatureServiceManagerFactory.Instance.OpenFeatureSourceConnection(id, "OSGeo.SQLite", new ArrayList { "File=" + file }));
                FeatureServiceManagerFactory.Instance.CloseFeatureSourceConnection(id);
                // Asks the provider itself whether it supports transactions.
                Assert.True(FeatureServiceManagerFactory.Instance.SupportTransaction("OSGeo.SQLite"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AProviderThatIsNotInstalledIsRefused()
        {
            // An uninstalled provider name surfaces as FDO's own exception type.
            Assert.Throws<OSGeo.FDO.Common.Exception>(() => FeatureServiceManagerFactory.Instance.OpenFeatureSourceConnection(
                new MgResourceIdentifier("Library://Test/A.FeatureSource"), "OSGeo.Unknown", new ArrayList()));
        }
    }
}
