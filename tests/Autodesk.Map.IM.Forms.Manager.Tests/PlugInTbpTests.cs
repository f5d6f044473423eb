using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Manager.Tests
{
    public class PlugInTbpTests
    {
        [Fact]
        public void TheShippedTbpStartsTheWorkspaceOpenClosePlugIn()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Manager.tbp")));
            var definition = file.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single();

            Assert.IsType<WorkspaceOpenCloseApplicationPlugIn>(new Forms.PlugIn(definition).CreateInstance());
        }
    }
}
