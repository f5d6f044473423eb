using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.CommandRegistry.API.Tests
{
    /// <summary>
    /// The command registry joins the program through its plug-in file: the application creates the
    /// plug-in that provides the default registry, each document the one that records its commands.
    /// </summary>
    public class CommandRegistryTbpTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheRegistryPlugInsForTheApplicationAndTheDocument()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var tbp = new TbpFile(new FileInfo(Path.Combine(dir.FullName, "Autodesk.Map.IM.CommandRegistry.API.tbp")));

            var application = tbp.GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single();
            Assert.IsType<DefaultCommandRegistryPlugIn>(new PlugIn(application).CreateInstance());
            var document = tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();
            Assert.IsType<CommandRegistryDocumentPlugIn>(new PlugIn(document).CreateInstance());
        }
    }
}
