using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.ElectricCE.Tests
{
    /// <summary>
    /// The electric CE module joins a document through its plug-in file: the file names its document
    /// plug-in, which builds on the electric common document plug-in.
    /// </summary>
    public class ElectricCEDocumentPlugInTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheCEDocumentDialogAndFlyInPlugIns()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.Modules.ElectricCE.tbp")));
            var definition = tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();
            var plugIn = Assert.IsType<DocumentPlugIn>(new Autodesk.Map.IM.Forms.PlugIn(definition).CreateInstance());
            Assert.IsAssignableFrom<Autodesk.Map.IM.Modules.Electric.Common.CommonDocumentPlugIn>(plugIn);

            // the same file names the dialog plug-in that corrects the template list of a form, and the one that
            // adds the electric functions to the forms (on 076's common dialog plug-in)
            var dialogs = tbp.GetPlugInDefinitions(PlugInType.DialogPlugIn).Select(d => new Autodesk.Map.IM.Forms.PlugIn(d).CreateInstance()).ToList();
            Assert.Equal(2, dialogs.Count);
            Assert.Contains(dialogs, d => d is FidModelCorrectionDialogPlugIn);
            Assert.Contains(dialogs, d => d is Autodesk.Map.IM.Modules.Electric.Common.CommonDialogPlugIn);

            // and the module's explorer fly-in
            var flyIn = tbp.GetPlugInDefinitions(PlugInType.DocumentFlyIn).Single();
            Assert.IsType<Forms.ElectricExplorerDocumentFlyIn>(new Autodesk.Map.IM.Forms.PlugIn(flyIn).CreateInstance());
        }
    }
}
