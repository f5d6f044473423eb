/*
 * Tests the plug-in handler against tbp files in a fresh temporary folder. The static constructor
 * sets the running product to Client if none is set, writes two valid tbp files and one cut-off
 * file, and points TbpFile.DefaultDirectories there, so both tests read the same files. The tests
 * check which entries LoadPlugIns keeps for the requested types and the running target, in what
 * order, and what CreateInstance does.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Data.Tests
{
    public class PlugInHandlerTests
    {
        private const string Type = "HandlerTestPlugIn";

        static PlugInHandlerTests()
        {
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var assembly = typeof(SampleRulePlugIn).Assembly.Location;
            var ns = typeof(SampleRulePlugIn).Namespace;
            // Default supplies Type, Assembly and Namespace to entries lacking them: B targets Web
            // only, C names its own absent assembly, and D overrides Type.
            File.WriteAllText(Path.Combine(dir.FullName, "a.tbp"), string.Format(
                "<PlugIn><Default Type='{0}' Assembly='{1}' Namespace='{2}' />" +
                "<A Class='SampleRulePlugIn' Priority='5' Company='Maker' />" +
                "<B Class='WebOnly' ExecutionTarget='Web' />" +
                "<C Class='Missing' Assembly='Missing.dll' Priority='9' />" +
                "<D Class='SampleRulePlugIn' Type='OtherType' /></PlugIn>", Type, assembly, ns));
            File.WriteAllText(Path.Combine(dir.FullName, "b.tbp"), string.Format(
                "<PlugIn><E Type='{0}' Assembly='{1}' Namespace='{2}' Class='EarlyPlugIn' Priority='1' /></PlugIn>", Type, assembly, ns));
            // This XML is cut off, so loading has to get past a broken file.
            File.WriteAllText(Path.Combine(dir.FullName, "broken.tbp"), "<PlugIn><A Type='" + Type + "'");
            TbpFile.DefaultDirectories = new[] { dir };
        }

        [Fact]
        public void LoadPlugIns_FindsTheNamedTypeForThisProgramByPriorityAndSkipsBrokenFiles()
        {
            Assert.Equal(PlugInTarget.Client, Handler.CurrentlyRunningPlugInTarget);
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(Type);
            // Loading the same type twice leaves three entries, not six.
            handler.LoadPlugIns(Type);

            var plugIns = handler.LoadedPlugIns.ToList();
            // Sorted by priority, 1 then 5 then 9; B is left out as Web-only, and D belongs to
            // OtherType.
            Assert.Equal(new[] { "EarlyPlugIn", "SampleRulePlugIn", "Missing" }, plugIns.Select(p => p.ClassName));
            var sample = plugIns[1];
            Assert.Equal("Maker", sample.Company);
            Assert.Equal(typeof(SampleRulePlugIn).FullName, sample.FullName);
            var first = Assert.IsType<SampleRulePlugIn>(sample.CreateInstance());
            // Each CreateInstance call builds a new object.
            Assert.NotSame(first, sample.CreateInstance());
        }

        [Fact]
        public void CreateInstance_ReportsAPlugInWhoseAssemblyIsMissing()
        {
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns("OtherType", Type);
            // With both types requested, A, C, D and E load; B is still left out by its target.
            Assert.Equal(4, handler.LoadedPlugIns.Count);
            var missing = handler.LoadedPlugIns.Single(p => p.ClassName == "Missing");
            Assert.Equal("Missing.dll", missing.AssemblyName);
            Assert.IsAssignableFrom<IndustryModelException>(Assert.ThrowsAny<InvalidTbpFileException>(() => missing.CreateInstance()));
        }
    }

    public class SampleRulePlugIn
    {
    }

    public class EarlyPlugIn
    {
    }
}
