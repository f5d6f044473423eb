using System.Collections;
using System.IO;
using Autodesk.MisaLor.Studio.Load;
using Xunit;

namespace Autodesk.MisaLor.Studio.Dwg.Load.Tests
{
    public class DwgLoadProcedureTests
    {
        [Fact]
        public void ADrawingTheEngineCannotReadIsReportedAndTheRunWritesNoResource()
        {
            DwgLoadProcedure loader = new DwgLoadProcedure();
            loader.SourceFiles.Add("/data/town.dwg");
            ArrayList errors = new ArrayList();
            loader.Errors += (sender, e) => errors.AddRange(e.Errors);
            string package = Path.GetTempFileName();
            try
            {
                loader.Execute(package, null, false);
            }
            finally
            {
                File.Delete(package);
            }

            Assert.NotEmpty(errors);
            foreach (DwgLoadError error in errors)
            {
                // the engine stand-in refuses every drawing as an engine that did not start
                Assert.Equal(ErrorCodes.InitializationFailed, error.ErrorCode);
                Assert.Equal("/data/town.dwg", error.ErrorData);
            }
            Assert.Empty(loader.ResourceIds);
            Assert.Empty(((DwgFileComponent)loader.FileComponents[0]).Layers);
        }

        [Fact]
        public void TheDrawingListFollowsTheSourceFiles()
        {
            DwgLoadProcedure loader = new DwgLoadProcedure();
            loader.SourceFiles.Add("a.dwg");
            loader.SourceFiles.Add("b.dwg");
            Assert.Equal(2, loader.FileComponents.Count);

            loader.SourceFiles.Remove("a.dwg");
            DwgFileComponent left = (DwgFileComponent)Assert.Single(loader.FileComponents);
            Assert.Equal("b.dwg", left.FileName);

            loader.SourceFiles.Add("a.dwg");
            Assert.Equal(2, loader.FileComponents.Count);
        }
    }
}
