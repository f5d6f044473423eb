/*
 * Loads the shipped Display.Settings tbp file from the test output folder, takes its single
 * application plug-in definition, and checks that creating it yields the settings plug-in.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Display.Settings.Tests
{
    public class PlugInTbpTests
    {
        [Fact]
        public void TheShippedTbpStartsTheSettingsApplicationPlugIn()
        {
            var tbp = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Display.Settings.tbp"));
            var definition = new TbpFile(tbp).GetPlugInDefinitions(PlugInType.ApplicationPlugIn).Single();

            Assert.IsType<SettingsPlugIn>(new Forms.PlugIn(definition).CreateInstance());
        }
    }
}
