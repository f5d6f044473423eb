/*
 * Tests the DWG load procedure. One test runs a full Execute into a temporary package and collects
 * the errors it raises. Another calls the private map-writing step directly with layer generation
 * switched off. The last shows that the list of drawing components follows the source files as
 * files are added and removed.
 */
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using Autodesk.MisaLor.Studio.Load;
using Autodesk.MisaLor.Studio.MdfModel;
using Autodesk.MisaLor.Studio.Site;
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
            // Every error that the procedure raises during the run is collected here.
            loader.Errors += (sender, e) => errors.AddRange(e.Errors);
            // GetTempFileName creates an empty file; the finally block deletes it whether or not
            // Execute throws.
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
            // Each error points at the drawing's path.
            foreach (DwgLoadError error in errors)
            {
                // the engine stand-in refuses every drawing as an engine that did not start
                Assert.Equal(ErrorCodes.InitializationFailed, error.ErrorCode);
                Assert.Equal("/data/town.dwg", error.ErrorData);
            }
            // Nothing that failed to load leaves a resource id or a layer behind.
            Assert.Empty(loader.ResourceIds);
            Assert.Empty(((DwgFileComponent)loader.FileComponents[0]).Layers);
        }

        [Fact]
        public void WithLayerGenerationOffTheDrawingsMapIsWrittenWithoutLayers()
        {
            DwgLoadProcedure loader = new DwgLoadProcedure();
            loader.GenerateLayers = false;
            string package = Path.GetTempFileName();
            try
            {
                // the map step of Execute for a drawing, with the (empty) list of layers it wrote
                PackageWriter writer = new PackageWriter(package, "town");
                // The private temp folder is set by hand because the step is called outside
                // Execute.
                typeof(DwgLoadProcedure).GetField("m_tmpFolder", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(loader, Path.GetTempPath());
                // The arguments are an empty layer list, the map name, a 0,0 to 10,10 extent and
                // the open package writer.
                typeof(DwgLoadProcedure).GetMethod("WriteMapDefinition", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(loader, new object[] { new StringCollection(), "town", new MdfBox2D(0, 0, 10, 10), writer });
                // The writer is closed before the file size is read.
                writer.Close();
                Assert.True(new FileInfo(package).Length > 0);
            }
            finally
            {
                File.Delete(package);
            }
        }

        [Fact]
        public void TheDrawingListFollowsTheSourceFiles()
        {
            DwgLoadProcedure loader = new DwgLoadProcedure();
            loader.SourceFiles.Add("a.dwg");
            loader.SourceFiles.Add("b.dwg");
            // Each source file added gives one file component.
            Assert.Equal(2, loader.FileComponents.Count);

            loader.SourceFiles.Remove("a.dwg");
            // Removing a.dwg removes its component and leaves only b.dwg.
            DwgFileComponent left = (DwgFileComponent)Assert.Single(loader.FileComponents);
            Assert.Equal("b.dwg", left.FileName);

            loader.SourceFiles.Add("a.dwg");
            // Adding a.dwg again brings back a component for it.
            Assert.Equal(2, loader.FileComponents.Count);
        }
    }
}
