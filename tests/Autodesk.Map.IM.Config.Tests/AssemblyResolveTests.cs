/*
 * Checks the standalone assembly resolve handler. An assembly missing from the bin folder is
 * looked for in its Fdo subfolder first and then in its GisPlatform subfolder. A name without a
 * version, or one with no file in either folder, resolves to null. The test creates both folders,
 * copies two known assemblies there under probe names and deletes the folders again.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Config;
using Xunit;

namespace Autodesk.Map.IM.Config.Tests
{
    public class AssemblyResolveTests
    {
        [Fact]
        public void AssembliesMissingFromBinAreLoadedFromItsFdoFolderThenItsGisPlatformFolder()
        {
            string fdo = Path.Combine(InstallationInfo.VerticalBinDirectory.FullName, "Fdo");
            string gis = Path.Combine(InstallationInfo.VerticalBinDirectory.FullName, "GisPlatform");
            Directory.CreateDirectory(fdo);
            Directory.CreateDirectory(gis);
            try
            {
                // The Fdo copy is the xunit assembly and the GisPlatform copies are another
                // assembly, so the name of the loaded assembly shows which folder was used.
                File.Copy(typeof(FactAttribute).Assembly.Location, Path.Combine(fdo, "OSGeo.Probe.dll"), true);
                File.Copy(typeof(JetBrains.Annotations.NotNullAttribute).Assembly.Location, Path.Combine(gis, "OSGeo.Probe.dll"), true);
                File.Copy(typeof(JetBrains.Annotations.NotNullAttribute).Assembly.Location, Path.Combine(gis, "OSGeo.Other.dll"), true);

                // OSGeo.Probe exists in both folders; getting the xunit assembly back shows that
                // Fdo is searched before GisPlatform.
                Assert.Equal(typeof(FactAttribute).Assembly.GetName().Name, Resolve("OSGeo.Probe, Version=1.0.0.0").GetName().Name);
                // OSGeo.Other exists only under GisPlatform, so the search reaches the second
                // folder.
                Assert.Equal("JetBrains.Annotations", Resolve("OSGeo.Other, Version=1.0.0.0").GetName().Name);
                // The file exists, yet a name given without a version resolves to null.
                Assert.Null(Resolve("OSGeo.Probe"));
                Assert.Null(Resolve("OSGeo.Missing, Version=1.0.0.0"));
            }
            finally
            {
                // Runs in finally so that a failed assertion leaves no probe files in the bin
                // folder for later tests.
                Directory.Delete(fdo, true);
                Directory.Delete(gis, true);
            }
        }

        /// <summary>
        /// The handler is called directly, with a null sender and a request for the given full
        /// name.
        /// </summary>
        private static System.Reflection.Assembly Resolve(string name) =>
            StandaloneAssemblyResolveEvent.AssemblyResolveForGISandFDO(null, new ResolveEventArgs(name));
    }
}
