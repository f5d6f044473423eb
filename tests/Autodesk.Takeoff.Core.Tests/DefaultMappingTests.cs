using System;
using System.IO;
using Autodesk.Takeoff.Core.Mapping;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The default dimension names come from the mapping files in the user's mapping folder, one per
    // language and publisher; other files there and comments inside a mapping file are passed over.
    public class DefaultMappingTests : IDisposable
    {
        private readonly string mMappingDir = Path.Combine(Path.GetTempPath(), "mapping-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public void Dispose()
        {
            Directory.Delete(mMappingDir, true);
        }

        [Fact]
        public void AFolderWithOtherFilesAndAFileWithCommentsStillGiveTheLanguagesAndNames()
        {
            Directory.CreateDirectory(mMappingDir);
            File.WriteAllText(mMappingDir + "defaults de-de revit.xml", "<Defaults version=\"3.0\"><!-- floors --><Dimension type=\"Area\">Fläche</Dimension></Defaults>");
            File.WriteAllText(mMappingDir + "readme.txt", "notes");
            TakeoffDefaultMapping.mappingFilePath = mMappingDir;
            TakeoffDefaultMapping mapping = new TakeoffDefaultMapping(null, false);
            string german = Autodesk.Takeoff.Core.Framework.UI.Resources.FrameworkRes.STR_LANGUAGE_GERMAN;

            Assert.Equal(new[] { german }, mapping.SupportedLanguages);
            Assert.Equal("Fläche", mapping.GetDimensionMappingSettings(german, "Revit")["Area"]);
        }
    }
}
