/*
 * Reads the water module's plug-in file from the test folder and checks that its single dialog
 * definition and its single document definition each create an instance of the module's
 * DialogPlugIn and DocumentPlugIn types.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Water.Tests
{
    /// <summary>
    /// The water module's plug-in file, read the way the program reads the files beside its assemblies.
    /// </summary>
    public class WaterPlugInFileTests
    {
        static WaterPlugInFileTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void ThePlugInFileHandsTheZoneAssociationToTheDialogs()
        {
            // Single fails if the output folder holds no file of this name, or more than one.
            TbpFile file = TbpFile.GetTbpFiles().Single(f => f.File.Name == "Autodesk.Map.IM.Modules.Water.tbp");
            var dialog = file.GetPlugInDefinitions(PlugInType.DialogPlugIn, true).Single();
            Assert.IsType<DialogPlugIn>(dialog.CreateInstance(dialog.GetOrLoadAssembly()));
        }

        [Fact]
        public void ThePlugInFileHandsTheWaterWorkflowsToTheDocument()
        {
            TbpFile file = TbpFile.GetTbpFiles().Single(f => f.File.Name == "Autodesk.Map.IM.Modules.Water.tbp");
            var document = file.GetPlugInDefinitions(PlugInType.DocumentPlugIn, true).Single();
            Assert.IsType<DocumentPlugIn>(document.CreateInstance(document.GetOrLoadAssembly()));
        }
    }
}
