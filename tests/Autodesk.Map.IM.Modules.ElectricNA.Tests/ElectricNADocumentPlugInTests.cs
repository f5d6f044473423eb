/*
 * Reads the NA module's plug-in file from the test output folder. In each test it picks one
 * definition of a plug-in type, creates its object through the plug-in wrapper and checks its
 * concrete type. The document and dialog plug-ins are also checked against the electric common
 * base classes they build on. Several dialog plug-ins share one plug-in type, so those tests pick
 * theirs by class name. Nothing is opened or written, so the class needs no setup or cleanup.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricNA.Tests
{
    /// <summary>
    /// The electric NA module joins a document through its plug-in file: the file names its document
    /// plug-in, which builds on the electric common document plug-in.
    /// </summary>
    public class ElectricNADocumentPlugInTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheNADocumentPlugIn()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.Modules.ElectricNA.tbp")));
            // Single fails unless the file names exactly one document plug-in.
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();
            var plugIn = Assert.IsType<DocumentPlugIn>(new Autodesk.Map.IM.Forms.PlugIn(definition).CreateInstance());
            Assert.IsAssignableFrom<Autodesk.Map.IM.Modules.Electric.Common.CommonDocumentPlugIn>(plugIn);
        }

        [Fact]
        public void ThePlugInFileCreatesTheNAExplorerFlyIn()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.Modules.ElectricNA.tbp")));
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentFlyIn).Single();
            // The fly-in is only created and type-checked; nothing here places it on a document.
            Assert.IsType<Forms.ElectricExplorerDocumentFlyIn>(new Autodesk.Map.IM.Forms.PlugIn(definition).CreateInstance());
        }

        [Fact]
        public void ThePlugInFileCreatesTheNAValidationDialogPlugIn()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.Modules.ElectricNA.tbp")));
            // Matched on the class name alone, which tells the NA validation plug-in apart from
            // the other dialog plug-ins. The second assertion shows it derives from the common
            // validation plug-in of the same name.
            var definition = tbp.GetPlugInDefinitions(PlugInType.DialogPlugIn).Single(d => d.ClassName == "ValidationDialogPlugIn");
            var plugIn = Assert.IsType<Validation.ValidationDialogPlugIn>(new Autodesk.Map.IM.Forms.PlugIn(definition).CreateInstance());
            Assert.IsAssignableFrom<Autodesk.Map.IM.Modules.Electric.Common.Validation.ValidationDialogPlugIn>(plugIn);
        }

        [Fact]
        public void ThePlugInFileCreatesTheNADialogPlugIn()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.Modules.ElectricNA.tbp")));
            // The plain DialogPlugIn class name picks the NA dialog plug-in, which must derive
            // from the common dialog plug-in.
            var definition = tbp.GetPlugInDefinitions(PlugInType.DialogPlugIn).Single(d => d.ClassName == "DialogPlugIn");
            var plugIn = Assert.IsType<DialogPlugIn>(new Autodesk.Map.IM.Forms.PlugIn(definition).CreateInstance());
            Assert.IsAssignableFrom<Autodesk.Map.IM.Modules.Electric.Common.CommonDialogPlugIn>(plugIn);
        }

        [Fact]
        public void ThePlugInFileCreatesTheFidModelCorrectionDialogPlugIn()
        {
            // the dialog plug-in that points a form's FID_TEMPLATE list at the templates (its Load touches the
            // dialog controls, whose type does not load under Mono)
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.Modules.ElectricNA.tbp")));
            var definition = tbp.GetPlugInDefinitions(PlugInType.DialogPlugIn).Single(d => d.ClassName == "FidModelCorrectionDialogPlugIn");
            Assert.IsType<FidModelCorrectionDialogPlugIn>(new Autodesk.Map.IM.Forms.PlugIn(definition).CreateInstance());
        }
    }
}
