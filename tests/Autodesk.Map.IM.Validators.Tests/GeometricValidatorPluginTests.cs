/*
 * Reads the validators' plug-in file from the build folder. Single requires exactly one document
 * plug-in definition, and its instance must be a GeometricValidatorPlugin.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Validators.Tests
{
    public class GeometricValidatorPluginTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheGeometricValidationDocumentPlugIn()
        {
            var tbp = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Validators.tbp")));

            Assert.IsType<GeometricValidatorPlugin>(new Forms.PlugIn(tbp.GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single()).CreateInstance());
        }
    }
}
