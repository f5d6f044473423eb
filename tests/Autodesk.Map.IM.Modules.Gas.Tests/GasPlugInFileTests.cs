/*
 * Finds the gas module's .tbp file in the test folder and checks that it declares exactly one
 * dialog plug-in and exactly one document plug-in. Each definition loads its assembly and creates
 * an instance of the expected type.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.Gas.Tests
{
    /// <summary>
    /// The gas module's plug-in file hands its dialog plug-in to the dialogs, as the program reads it.
    /// </summary>
    public class GasPlugInFileTests
    {
        static GasPlugInFileTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void ThePlugInFileHandsTheGasFunctionsToTheDialogs()
        {
            // Single by file name fails if the folder holds this file zero times or more than
            // once; the static constructor points the search at the test folder.
            TbpFile file = TbpFile.GetTbpFiles().Single(f => f.File.Name == "Autodesk.Map.IM.Modules.Gas.tbp");
            var dialog = file.GetPlugInDefinitions(PlugInType.DialogPlugIn, true).Single();
            Assert.IsType<DialogPlugIn>(dialog.CreateInstance(dialog.GetOrLoadAssembly()));
        }

        [Fact]
        public void ThePlugInFileHandsTheGasWorkflowsToTheDocument()
        {
            TbpFile file = TbpFile.GetTbpFiles().Single(f => f.File.Name == "Autodesk.Map.IM.Modules.Gas.tbp");
            var document = file.GetPlugInDefinitions(PlugInType.DocumentPlugIn, true).Single();
            Assert.IsType<DocumentPlugIn>(document.CreateInstance(document.GetOrLoadAssembly()));
        }
    }
}
