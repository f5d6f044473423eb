/*
 * Reads Autodesk.Map.IM.Templates.tbp from the test output folder and checks which class each
 * plug-in type in it creates. A second test loads the same plug-ins through the feature rule
 * Handler instead. It then checks the four default rules of TemplateRules: names, group,
 * priorities and trigger events. The static constructor points plug-in lookup at the output folder
 * before any test runs.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Templates.Tests
{
    /// <summary>
    /// The templates join the program through their plug-in file: the structure update plug-in, the
    /// document plug-in and the two feature rule plug-ins are created from it.
    /// </summary>
    public class PlugInTbpTests
    {
        static PlugInTbpTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        /// <summary>
        /// Each call reads the file afresh from the test output folder.
        /// </summary>
        private static TbpFile File() => new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Templates.tbp")));

        [Fact]
        public void ThePlugInFileCreatesTheStructureUpdateTheDocumentPlugInAndTheTopologyRule()
        {
            var file = File();

            // Single() fails if the file declares none, or more than one, of this type.
            Assert.IsType<DataModel.TemplateUpdatePlugin>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn).Single()).CreateInstance());
            Assert.IsType<DocumentPlugIn>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()).CreateInstance());
            // Sorting the class names makes the comparison independent of their order in the file.
            Assert.Equal(new[] { "TemplateRules", "TopologyUpdater" },
                file.GetPlugInDefinitions(PlugInType.FeatureRulePlugIn).Select(d => new Autodesk.Map.IM.Forms.PlugIn(d).CreateInstance().GetType().Name).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void ThePlugInFileHandsTheTemplateRulesToTheFeatureRuleHandler()
        {
            // A null first argument and an empty Guid are enough to load the definitions
            // registered under the feature rule handler's name.
            var handler = new Handler(null, Guid.Empty);
            handler.LoadPlugIns(FeatureRulePlugInHandler.PlugInName);
            var plugIn = handler.LoadedPlugIns.Single(p => p.ClassName == nameof(TemplateRules));

            var rules = Assert.IsType<TemplateRules>(plugIn.CreateInstance());
            Assert.True(rules.LicenseAvailable());
            // Ordered by name as AD, AU, BD, BU, so defs[1] is AU and defs[3] is BU in the event
            // checks below.
            var defs = rules.GetRules().OrderBy(d => d.Name).ToArray();
            Assert.Equal(new[] { "UpdateTemplateInstances_AD", "UpdateTemplateInstances_AU", "UpdateTemplateInstances_BD", "UpdateTemplateInstances_BU" },
                defs.Select(d => d.Name).ToArray());
            Assert.All(defs, d => Assert.Equal("Templates", d.Group));
            Assert.All(defs, d => Assert.True(d.IsDefaultRule));
            // the instance is moved before the topology rules' after-rules and deleted after the member
            Assert.Equal(new[] { 130, 150, 75, 75 }, defs.Select(d => d.DefaultPriority).ToArray());
            // BU offers only the before events of insert and update, and AU only the after events.
            Assert.Equal(Autodesk.Map.IM.Data.RuleTriggerEvent.BeforeInsert | Autodesk.Map.IM.Data.RuleTriggerEvent.BeforeUpdate, defs[3].AvailableEvents);
            Assert.Equal(Autodesk.Map.IM.Data.RuleTriggerEvent.AfterInsert | Autodesk.Map.IM.Data.RuleTriggerEvent.AfterUpdate, defs[1].AvailableEvents);
        }
    }
}
