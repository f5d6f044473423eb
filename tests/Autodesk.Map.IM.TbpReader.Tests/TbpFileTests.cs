/*
 * Checks how TbpFile reads plug-in XML written to a fresh temp folder. A Default element's
 * attributes fill in missing values, and definitions are sorted by Priority and filtered by
 * plug-in type, by type name or by the running product's ExecutionTarget. Malformed files raise
 * InvalidTbpFileException naming the file. The tests also check the order of files in a folder,
 * the error for a class that cannot be found, and that PlugInSupport creates and initialises a
 * graphic plug-in once however often loading is requested.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.TbpReader.Tests
{
    public class TbpFileTests
    {
        /// <summary>
        /// Each call makes its own folder under the temp path, so one test's files never mix with
        /// another's.
        /// </summary>
        private static FileInfo Write(string xml, string name = "test.tbp")
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var path = Path.Combine(dir.FullName, name);
            File.WriteAllText(path, xml);
            return new FileInfo(path);
        }

        [Fact]
        public void DefinitionsTakeDefaultsAndAreSortedByPriority()
        {
            var tbp = new TbpFile(Write(
                "<PlugIn><Default Namespace='N' Type='ReportPlugIn' /><A Class='Late' Priority='9' />" +
                "<B Class='Early' Priority='1' /><C Class='G' Type='Graphic' /></PlugIn>"));
            // A and B inherit Type ReportPlugIn from Default, while C overrides it with Graphic.
            // Priority 1 sorts before 9, so Early comes first although it is later in the file.
            Assert.Equal(new[] { "Early", "Late" }, tbp.GetPlugInDefinitions(PlugInType.ReportPlugIn).Select(d => d.ClassName));
            // The lower-case name 'graphic' finds the Graphic definition, which also inherits
            // Namespace N from Default.
            var graphic = tbp.GetPlugInDefinitions("graphic").Single();
            Assert.Equal(PlugInType.Graphic, graphic.PlugInType);
            Assert.Equal("N", graphic.Namespace);
            Assert.Equal(3, tbp.GetPlugInDefinitions().Count());
            Assert.Empty(tbp.GetPlugInDefinitions(PlugInType.DialogPlugIn));
            // UnknownPlugInType is not accepted as a filter and throws instead of returning
            // nothing.
            Assert.Throws<ArgumentOutOfRangeException>(() => tbp.GetPlugInDefinitions(PlugInType.UnknownPlugInType));
        }

        [Fact]
        public void ExecutionTargetFiltersByRunningProduct()
        {
            // The running product is process-wide and is needed for filtering. Client is set only
            // when no product is known yet.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            var tbp = new TbpFile(Write(
                "<PlugIn><Default Type='Graphic' /><A Class='Web' ExecutionTarget='Web' /><B Class='Both' ExecutionTarget='Client,Web' /><C Class='All' /></PlugIn>"));
            // Under Client, Web is left out, Both matches through its comma list, and All, with no
            // target, applies. Ordering by name length fixes the order for the comparison.
            Assert.Equal(new[] { "All", "Both" }, tbp.GetPlugInDefinitions(true).Select(d => d.ClassName).OrderBy(n => n.Length));
        }

        /// <summary>
        /// The four files are: not well-formed XML, two Default elements, a definition without
        /// Class, and a Priority that is not a number.
        /// </summary>
        [Theory]
        [InlineData("<PlugIn><A Class='X'")]                                          // not XML
        [InlineData("<PlugIn><Default /><Default /><A Type='Graphic' Class='X' /></PlugIn>")]
        [InlineData("<PlugIn><A Type='Graphic' /></PlugIn>")]                         // no Class
        [InlineData("<PlugIn><A Type='Graphic' Class='X' Priority='high' /></PlugIn>")]
        public void InvalidFilesAreRejected(string xml)
        {
            var file = Write(xml);
            // ToList makes sure the definitions are actually read inside the lambda, so the error
            // is raised there.
            var ex = Assert.Throws<InvalidTbpFileException>(() => new TbpFile(file).GetPlugInDefinitions().ToList());
            // The exception carries the FileInfo of the rejected file.
            Assert.Equal(file, ex.File);
        }

        [Fact]
        public void DirectoryListsOnlyTbpFiles_InTheOrderOfTheirNames()
        {
            var file = Write("<PlugIn />", "z.tbp");
            // Files are written out of name order and in mixed case. The expected list is
            // alphabetical without regard to case, so CommandRegistry.API follows b.
            foreach (string name in new[] { "y", "x", "Forms.Basis", "CommandRegistry.API", "b", "a" })
                File.WriteAllText(Path.Combine(file.DirectoryName, name + ".tbp"), "<PlugIn />");
            // b.tbpx has a different extension and must not be listed.
            File.WriteAllText(Path.Combine(file.DirectoryName, "b.tbpx"), "");
            // plug-ins of equal priority load in this order: the command registry before those that register commands in it
            Assert.Equal(new[] { "a.tbp", "b.tbp", "CommandRegistry.API.tbp", "Forms.Basis.tbp", "x.tbp", "y.tbp", "z.tbp" },
                         TbpFile.GetTbpFiles(file.Directory).Select(f => f.File.Name));
        }

        [Fact]
        public void CreateInstanceReportsMissingType()
        {
            var tbp = new TbpFile(Write("<PlugIn><A Type='Graphic' Namespace='Nowhere' Class='X' /></PlugIn>"));
            var definition = tbp.GetPlugInDefinitions().Single();
            // The test assembly has no class X in namespace Nowhere, so creation fails with the
            // file error.
            Assert.Throws<InvalidTbpFileException>(() => definition.CreateInstance(GetType().Assembly));
        }

        [Fact]
        public void PlugInsOfATypeAreCreatedAndInitialisedOnce()
        {
            // The definition points at the compiled SamplePlugIn by assembly path, namespace and
            // class name. Priority 7 lets the init call be recognised.
            var file = Write(string.Format(
                "<PlugIn><A Type='Graphic' Assembly='{0}' Namespace='{1}' Class='{2}' Priority='7' /></PlugIn>",
                typeof(SamplePlugIn).Assembly.Location, typeof(SamplePlugIn).Namespace, nameof(SamplePlugIn)));
            // DefaultDirectories is static, so this points plug-in lookup for the whole process at
            // the temp folder.
            TbpFile.DefaultDirectories = new[] { file.Directory };
            PlugInSupport.EnsurePlugInsLoaded(PlugInType.Graphic);
            // The second call must not create or initialise again, or Registered would hold 7
            // twice.
            PlugInSupport.EnsurePlugInsLoaded(PlugInType.Graphic);
            Assert.Equal(new[] { 7 }, SamplePlugIn.Registered);
        }
    }

    /// <summary>
    /// Target of the loading test: the loader calls its PlugInInit method with the definition it
    /// was made from.
    /// </summary>
    public class SamplePlugIn
    {
        /// <summary>
        /// Static, so the test can read what any instance recorded. Nothing clears it.
        /// </summary>
        public static readonly System.Collections.Generic.List<int> Registered = new System.Collections.Generic.List<int>();

        [PlugInInit]
        protected void Register(PlugInDefinition definition)
        {
            Registered.Add(definition.Priority);
        }
    }
}
