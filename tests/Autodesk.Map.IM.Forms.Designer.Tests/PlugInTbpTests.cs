using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Designer.Tests
{
    /// <summary>
    /// The forms designer joins the administrator through its plug-in file: the forms page of a workspace, the application plug-in and the dialog plug-in are created from it.
    /// </summary>
    public class PlugInTbpTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheFormsPage()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Designer.tbp")));

            using (var page = Assert.IsType<DocPageForms>(new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentAdminPage).Single()).CreateInstance()))
            {
                Assert.NotNull(page);
            }
        }

        [Fact]
        public void ThePlugInFileCreatesTheMenuAndDialogPlugInsThatOpenTheDesigner()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Designer.tbp")));

            var application = Assert.IsType<MyApplication>(new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single()).CreateInstance());
            Assert.NotNull(application.cmdOpenFormDesigner);

            var dialog = Assert.IsType<MyDialog>(new Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DialogPlugIn).Single()).CreateInstance());
            Assert.NotNull(dialog.mnuDesigner);
        }
    }
}
