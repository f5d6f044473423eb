/*
 * Reads the plug-in tbp copied next to the test assembly. Checks that its one document plug-in
 * definition and its one structure update definition create SurveyStructurePlugIn and
 * SurveyStructureUpdater, and that the updater reports the survey data model code.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Modules.Survey.API.Database;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Survey.API.Tests
{
    public class SurveyPlugInTbpTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheSurveyDocumentPlugInAndStructureUpdater()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Modules.Survey.API.tbp")));

            // Single throws unless exactly one definition of the type is present.
            Assert.IsType<SurveyStructurePlugIn>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()).CreateInstance());
            var updater = Assert.IsType<SurveyStructureUpdater>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentStructureUpdatePlugIn).Single()).CreateInstance());
            Assert.Equal(SurveyStructureUpdater.DMCode, updater.DataModelCode);
        }
    }
}
