/*
 * Tests core framework helpers: exception parsing, cache dependencies, topological sorting, name
 * validation, file-size formatting, the service registry, path conversion, XML reading and
 * AsyncPump. The cache and service tests act on the process-wide Runtime.Instance.Services, so
 * their entries share state with any other test in the same run.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.DataManagement.Client.Framework;
using Autodesk.DataManagement.Client.Framework.Algorithms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.FormatProviders;
using Autodesk.DataManagement.Client.Framework.Services;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void ExceptionParser_GivesClientExceptionMessageAndResourceTitle()
        {
            var ex = new ClientException("Not logged in.");

            Assert.Equal("Not logged in.", Library.ExceptionParser.GetMessage(ex));
            // The title is not taken from the message; it comes from a fixed text for the
            // exception kind.
            Assert.Equal("Generic Exception", Library.ExceptionParser.GetTitle(ex));
        }

        [Fact]
        public void CacheService_RemovingAKeyRemovesItsDependents()
        {
            ICacheService cache = Runtime.Instance.Services.Get<ICacheService>();
            // The arguments are key, value and the keys this entry depends on; the child names the
            // parent, so the child is dropped along with it.
            cache.Insert("t.parent", 1, null, null, null);
            cache.Insert("t.child", 2, new[] { "t.parent" }, null, null);

            cache.Remove("t.parent");

            Assert.False(cache.Contains("t.child"));
        }

        [Fact]
        public void TopologicalSort_BreaksCycleAndLevelsLeavesFirst()
        {
            var graph = new Graph<string>();
            // Edges a→b→c→a form a cycle, and b→d hangs a leaf off it; sorting from a must remove
            // exactly one edge to break the cycle.
            graph.AddEdge("a", "b");
            graph.AddEdge("b", "c");
            graph.AddEdge("c", "a");
            graph.AddEdge("b", "d");

            var sort = new TopologicalGraphSort<string>(graph);
            Levels<string> levels = sort.Sort(new[] { "a" });

            Assert.Single(sort.RemovedEdges);
            // Ordering the flattened levels and comparing them to a, b, c, d checks that each
            // vertex is placed exactly once.
            Assert.Equal(new[] { "a", "b", "c", "d" }, Enumerable.Range(0, levels.LevelCount).SelectMany(i => levels[i]).OrderBy(v => v));
            // d has no outgoing edge, so it is a leaf and lands in level 0.
            Assert.Contains("d", levels[0]);
        }

        [Theory]
        [InlineData("  ab ", ValidateNameErrorCode.None, "ab")]
        [InlineData("a", ValidateNameErrorCode.LessThanMinLength, "a")]
        [InlineData("abcdef", ValidateNameErrorCode.GreaterThanMaxLength, "abcdef")]
        [InlineData("a*b", ValidateNameErrorCode.InvalidChar, "a*b")]
        public void NameValidator_AppliesTrimLengthAndCharRules(string name, ValidateNameErrorCode expected, string adjusted)
        {
            string adjustedName;
            // Limits are min 2 and max 5, with trimming on and '*' forbidden. "  ab " trims to
            // "ab" (length 2) and passes. "a" is under 2, "abcdef" is over 5, and "a*b" holds '*'.
            // In the failing cases the name comes back unchanged.
            Assert.Equal(expected, NameValidator.Validate(name, 2, 5, true, null, null, new[] { '*' }, out adjustedName));
            Assert.Equal(adjusted, adjustedName);
        }

        /// <summary>
        /// 1024 stays in bytes, so KB begins only above 1024. 1536 / 1024 = 1.50 KB, and 3221225472
        /// = 3 × 1024³ = 3.00 GB.
        /// </summary>
        [Theory]
        [InlineData(1024L, "1,024.00 B")]
        [InlineData(1536L, "1.50 KB")]
        [InlineData(3221225472L, "3.00 GB")]
        public void FileSizeFormat_PicksUnitAboveEachThreshold(long size, string expected)
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            // The expected strings use "," for thousands and "." for decimals, so the culture is
            // fixed to invariant and restored in finally for the rest of the thread.
            Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(expected, string.Format(new FileSizeFormatProvider(), "{0}", size));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }
        }

        [Fact]
        public void ExceptionParser_ReadsAWrappedErrorThroughItsInnerException()
        {
            // The parser must look through TargetInvocationException to the ClientException it
            // wraps.
            var ex = new System.Reflection.TargetInvocationException(new ClientException("Not logged in."));

            Assert.Equal("Not logged in.", Library.ExceptionParser.GetMessage(ex));
        }

        [Fact]
        public void CacheService_ReplacingAKeyKeepsItsDependentsLinked()
        {
            ICacheService cache = Runtime.Instance.Services.Get<ICacheService>();
            cache.Insert("t.count", 1, null, null, null);
            cache.Insert("t.entry", 2, new[] { "t.count" }, null, null);
            // Re-inserting t.count with a new value must keep t.entry's dependency on it, so
            // removing t.count still drops t.entry.
            cache.Insert("t.count", 2, null, null, null);

            cache.Remove("t.count");

            Assert.False(cache.Contains("t.entry"));
        }

        /// <summary>
        /// An empty type, used only as a service key.
        /// </summary>
        public class DeferredService { }

        [Fact]
        public void Services_RelatedServicesCreateADeferredOne()
        {
            // DemandCreateAdd registers the type; GetRelatedServices must then yield exactly one
            // instance of it, the same one Get returns.
            Runtime.Instance.Services.DemandCreateAdd<DeferredService>();

            var related = Runtime.Instance.Services.GetRelatedServices<DeferredService>();

            Assert.Same(Runtime.Instance.Services.Get<DeferredService>(), Assert.Single(related));
        }

        [Fact]
        public void PathConverter_MapsOnlyPathsInsideTheRootFolders()
        {
            // "$/W" in the vault maps to "C:\W" on disk.
            var converter = new PathConverter(new VaultFolderPathAbsolute("$/W"), new FolderPathAbsolute(@"C:\W"));

            Assert.Equal("$/W/a.txt", converter.ToVaultFile(new FilePathAbsolute(@"C:\W\a.txt")).FullPath);
            // "C:\Work" begins with the text "C:\W" but is not inside that folder, so it maps to
            // null; the same holds for "$/Work".
            Assert.Null(converter.ToVaultFile(new FilePathAbsolute(@"C:\Work\a.txt")));
            Assert.Null(converter.ToLocalFile(new VaultFilePathAbsolute("$/Work/a.txt")));
        }

        [Fact]
        public void XmlUtils_ReadsPlainXmlWithoutANamespace()
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<root><count>7</count></root>");

            // The default's type sets the result type: with 0 the text "7" is read as an int, and
            // a missing node returns the default.
            Assert.Equal(7, XmlUtils.GetNodeValue(doc.DocumentElement, "count", 0));
            Assert.Equal("none", XmlUtils.GetNodeValue(doc.DocumentElement, "name", "none"));
        }

        [Fact]
        public void AsyncPump_RunsMainThreadWorkOnThePumpingThread()
        {
            int pumpThread = Thread.CurrentThread.ManagedThreadId;
            int ranOn = 0;

            // AsyncPump.Run runs the async delegate on this thread, pumps its continuations and
            // returns its result.
            int result = AsyncPump.Run(async () =>
            {
                // Task.Run moves to a pool thread, and the main-thread call from there must be
                // marshalled back to the pumping thread, whose id is recorded.
                await Task.Run(() => Library.RunOnMainUsingAlternativeMainSyncContextOrMainThreadDispatcher(
                    () => ranOn = Thread.CurrentThread.ManagedThreadId));
                return 42;
            });

            Assert.Equal(42, result);
            Assert.Equal(pumpThread, ranOn);
        }
    }
}
