/*
 * Drives the extension loader end to end from temporary folders. Each test copies this test
 * assembly, which carries the API version and extension id attributes, into a folder beside a
 * .vcet.config naming types inside it, then lets a loader search the root. Tests cover finding,
 * loading and starting extensions, rejecting mixed-assembly and wrong-bitness configurations, and
 * a type that cannot be found, then how settings trim the config file extension and which versions
 * count as compatible.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Connectivity.Extensibility.Framework;
using Autodesk.Connectivity.WebServices;
using Xunit;

[assembly: ApiVersion(ExtensionLoader.CURRENT_API_VERSION)]
[assembly: ExtensionId("5f1e7c53-3b0e-4c47-9d1c-2d4f43a0a7b1")]

namespace Autodesk.Connectivity.Extensibility.Framework.Tests
{
    public sealed class SampleWebServiceExtension : IWebServiceExtension
    {
        /// <summary>
        /// Static, so it counts across all tests; the reader compares against a value taken just
        /// before the call.
        /// </summary>
        public static int Loads;

        public void OnLoad()
        {
            Loads++;
        }
    }

    public sealed class SecondWebServiceExtension : IWebServiceExtension
    {
        public void OnLoad()
        {
        }
    }

    public sealed class ExtensionLoaderTests : IDisposable
    {
        /// <summary>
        /// Keeps only the interface's full type name, the text before the first comma, and adds the
        /// simple assembly name, so configs name it without version or key details.
        /// </summary>
        private static readonly string InterfaceName = typeof(IWebServiceExtension).AssemblyQualifiedName.Split(',')[0] + ", Autodesk.Connectivity.WebServices";
        private static readonly string TestAssembly = typeof(ExtensionLoaderTests).Assembly.GetName().Name;
        /// <summary>
        /// A fresh temporary root per test instance, so tests never see each other's extension
        /// folders.
        /// </summary>
        private readonly string m_root = Path.Combine(Path.GetTempPath(), "vcet-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Cleanup errors are swallowed so a leftover file never fails a test.
            try { Directory.Delete(m_root, true); } catch { }
        }

        // Lays out one extension folder as an installer would: the assembly beside its .vcet.config.
        private string AddExtensionFolder(string name, params string[] extensionElements)
        {
            string folder = Path.Combine(m_root, name);
            Directory.CreateDirectory(folder);
            // The copy keeps this assembly's simple name, so type names written as "Type,
            // <assembly name>" in the config point at the types declared in this file.
            System.IO.File.Copy(typeof(ExtensionLoaderTests).Assembly.Location, Path.Combine(folder, TestAssembly + ".dll"));
            System.IO.File.WriteAllText(Path.Combine(folder, name + ".vcet.config"),
                "<configuration><connectivity.ExtensionSettings3>" + string.Join("", extensionElements) + "</connectivity.ExtensionSettings3></configuration>");
            return folder;
        }

        private static string ExtensionElement(string type, string runtime = null)
        {
            // For example ("A.B, Tests", "x64") gives <extension interface="..." type="A.B, Tests"
            // runtime="x64" />; a null runtime leaves the attribute out.
            return "<extension interface=\"" + InterfaceName + "\" type=\"" + type + "\"" + (runtime == null ? "" : " runtime=\"" + runtime + "\"") + " />";
        }

        private ExtensionLoader NewLoader(bool requireAttributes)
        {
            var loader = new ExtensionLoader(new ExtensionLoaderSettings(requireAttributes));
            // One level only: each folder that AddExtensionFolder makes directly under the root is
            // searched.
            loader.SetExtensionFolders(new[] { new ExtensionFolder(m_root, ExtensionFolder.SearchTypeEnum.OneLevelOnly) });
            return loader;
        }

        [Fact]
        public void HostFindsLoadsAndStartsWebServiceExtension()
        {
            AddExtensionFolder("Sample", ExtensionElement(typeof(SampleWebServiceExtension).FullName + ", " + TestAssembly));
            // Requires attributes, which this assembly supplies through its ApiVersion and
            // ExtensionId attributes.
            ExtensionLoader loader = NewLoader(true);

            Extension<IWebServiceExtension> extension = loader.FindExtensions<IWebServiceExtension>().Single();
            Assert.True(loader.LoadExtension(extension));
            int before = SampleWebServiceExtension.Loads;
            // Counting from the previous value keeps the check independent of test order.
            extension.NewInstance().OnLoad();

            Assert.Equal(before + 1, SampleWebServiceExtension.Loads);
            // The id must match the ExtensionId attribute on this assembly.
            Assert.Equal(new Guid("5f1e7c53-3b0e-4c47-9d1c-2d4f43a0a7b1"), extension.ExtensionAssembly.ExtensionId);
            Assert.Equal("Test company", extension.ExtensionAssembly.Company);
            Assert.Equal(Extension.LoadStatusEnum.Success, extension.CreateInitialInstanceStatus);
        }

        [Fact]
        public void EveryExtensionOfOneAssemblyStarts()
        {
            AddExtensionFolder("Pair",
                ExtensionElement(typeof(SampleWebServiceExtension).FullName + ", " + TestAssembly),
                ExtensionElement(typeof(SecondWebServiceExtension).FullName + ", " + TestAssembly));
            ExtensionLoader loader = NewLoader(false);

            var started = loader.FindExtensions<IWebServiceExtension>()
                .Where(loader.LoadExtension)
                .Select(e => e.NewInstance())
                .ToList();

            Assert.Equal(2, started.Count);
            Assert.IsType<SecondWebServiceExtension>(started[1]);
        }

        [Fact]
        public void ConfigurationMixingAssembliesIsRejected()
        {
            AddExtensionFolder("Mixed",
                ExtensionElement(typeof(SampleWebServiceExtension).FullName + ", " + TestAssembly),
                ExtensionElement("Other.Extension, OtherAssembly"));
            ExtensionLoader loader = NewLoader(false);

            Assert.Empty(loader.FindExtensions<IWebServiceExtension>());
            // Nothing is offered when one config names types from two assemblies, and the loader
            // reports a LoadError mentioning "same assembly".
            Assert.Contains(loader.Errors, e => e.ErrorCode == ErrorCodes.LoadError && e.Message.Contains("same assembly"));
        }

        [Fact]
        public void ExtensionForOtherBitnessIsSkipped()
        {
            // An 8-byte pointer means a 64-bit process, so x86 is the mismatch there, and x64 in a
            // 32-bit process.
            string otherBitness = IntPtr.Size == 8 ? "x86" : "x64";
            AddExtensionFolder("Bitness", ExtensionElement(typeof(SampleWebServiceExtension).FullName + ", " + TestAssembly, otherBitness));
            ExtensionLoader loader = NewLoader(false);

            Assert.Empty(loader.FindExtensions<IWebServiceExtension>());
            Assert.Contains(loader.Errors, e => e.Message == "Incompatible Runtime");
        }

        [Fact]
        public void MissingTypeFailsInstanceCreationButNotTheLoad()
        {
            AddExtensionFolder("Missing", ExtensionElement("No.Such.Type, " + TestAssembly));
            ExtensionLoader loader = NewLoader(false);

            Extension<IWebServiceExtension> extension = loader.FindExtensions<IWebServiceExtension>().Single();
            // The assembly itself loads, so the load succeeds; only creating the instance fails,
            // recorded as Failure with the TypeLoadException kept.
            Assert.True(loader.LoadExtension(extension));
            Assert.Null(extension.NewInstance());
            Assert.Equal(Extension.LoadStatusEnum.Failure, extension.CreateInitialInstanceStatus);
            Assert.IsType<TypeLoadException>(extension.CreateInitialInstanceException);
        }

        [Theory]
        [InlineData(" .myApp. ", ".myApp")]
        [InlineData("ext.config", ".ext.config")]
        [InlineData(null, null)]
        public void ConfigFileExtensionIsTrimmedToOneLeadingPeriod(string given, string expected)
        {
            // Spaces and periods around the value are trimmed and one period put in front: "
            // .myApp. " becomes ".myApp", "ext.config" becomes ".ext.config" with its inner period
            // kept, and null stays null.
            Assert.Equal(expected, new ExtensionLoaderSettings(false, given).ConfigFileExtension);
        }

        [Theory]
        [InlineData("...")]
        [InlineData("my app")]
        public void ConfigFileExtensionWithOtherCharactersIsRefused(string given)
        {
            // "..." holds nothing but periods and "my app" holds a space; either must throw.
            Assert.ThrowsAny<Exception>(() => new ExtensionLoaderSettings(false, given));
        }

        [Theory]
        [InlineData("2.1", "2.1.5", true)]
        [InlineData("2.1", "3.0", true)]
        [InlineData("2.1.3", "2.1", false)]
        [InlineData("2.2", "2.1.9", false)]
        public void VersionCompatibility(string expected, string actual, bool compatible)
        {
            // The cases show compatibility when the actual version is at least the expected one, a
            // higher major included, and none when it is lower, even by a build number.
            Assert.Equal(compatible, new Version(expected).IsCompatibleWith(new Version(actual)));
        }
    }
}
