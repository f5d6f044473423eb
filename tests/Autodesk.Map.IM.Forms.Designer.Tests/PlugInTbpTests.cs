using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Designer.Tests
{
    /// <summary>
    /// The forms designer joins the administrator through its plug-in file: the forms page of a workspace is created from it.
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
    }
}
