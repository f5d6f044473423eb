using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.TbpReader;
using Autodesk.Map.IM.Update;
using Xunit;

namespace Autodesk.Map.IM.Plot.Data.Tests
{
    /// <summary>
    /// The plotting module's data model, which is for enterprise documents: on the administrator's new local document
    /// the New dialog does not offer it, and its structure update refuses to run.
    /// </summary>
    public class PlotDataModelTests
    {
        static PlotDataModelTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void TheModelIsReadAndANewLocalDocumentRefusesIt()
        {
            using (var document = new NewDocument())
            {
                var plugIn = (PlotUpdatePlugIn)UpdatePlugInHandler.GetUpdatePlugIns(document.Connection, Guid.Empty, null, p => p is PlotUpdatePlugIn, e => true).Single();
                Assert.Equal(new DMCodeNumber(2, 12, 0), plugIn.DataModelCode);
                Assert.False(plugIn.IsModuleAvailable(document.Connection.Identifier));

                plugIn.AddDataModelCodeInformation(new VersionNumber(0, 0, 0), (string)null);
                // the plug-in's own refusal: no post steps for a database that is neither Oracle, SQL Server nor enterprise
                var refusal = Assert.Throws<InvalidOperationException>(() => plugIn.UpdateDocumentStructure(new DummyStatusDisplay()));
                Assert.Contains("AttachPostVersionUpdates", refusal.StackTrace);
                Assert.Null(document.Connection.FeatureClasses["PLT_PLOT"]);
            }
        }
    }
}
