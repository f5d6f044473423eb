using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.SpatialService.Tests
{
    /// <summary>
    /// The null spatial service joins the program through its plug-in file: the application creates
    /// the plug-in that registers the default spatial service.
    /// </summary>
    public class NullServicePlugInTbpTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheNullServicePlugInForTheApplication()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.SpatialService.tbp")));

            var application = tbp.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single();
            Assert.IsType<NullServicePlugIn>(new PlugIn(application).CreateInstance());
        }
    }
}
