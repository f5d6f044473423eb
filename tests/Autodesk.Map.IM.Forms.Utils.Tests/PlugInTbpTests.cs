/*
 * Reads the plug-in definition file shipped next to the test, expects exactly one document plug-in
 * definition in it, and checks that this definition creates a DocumentPlugIn instance.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Forms.Utils.Tests
{
    public class PlugInTbpTests
    {
        [Fact]
        public void TheShippedTbpStartsTheShiftCoordinatesDocumentPlugIn()
        {
            var tbp = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Forms.Utils.tbp"));
            var definition = new TbpFile(tbp).GetPlugInDefinitions(PlugInType.DocumentPlugIn).Single();

            Assert.IsType<DocumentPlugIn>(new PlugIn(definition).CreateInstance());
        }
    }
}
