using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Modules.WasteWater.Forms;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Desktop;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Modules.WasteWater.Tests
{
    /// <summary>
    /// The module's dialog plug-in and inspection manager as the plug-in file hands them on, and the inspection editor that
    /// the 3.0.4 step puts on the section dialog, built as the dialog builds its API control.
    /// </summary>
    public class WasteWaterInspectionEditorTests
    {
        static WasteWaterInspectionEditorTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        [Fact]
        public void ThePlugInFileHandsTheDialogPlugInToTheDialogs_AndTheInspectionManagerToTheDocument()
        {
            TbpFile file = TbpFile.GetTbpFiles().Single(f => f.File.Name == "Autodesk.Map.IM.Modules.WasteWater.tbp");
            var dialogs = file.GetPlugInDefinitions(PlugInType.DialogPlugIn, true).ToList();
            var dialog = dialogs.Single(d => d.ClassName == "DialogPlugIn");
            Assert.IsType<DialogPlugIn>(dialog.CreateInstance(dialog.GetOrLoadAssembly()));
            var flyIn = file.GetPlugInDefinitions(PlugInType.DocumentFlyIn, true).Single();
            using (var manager = Assert.IsType<InspectionManagerDocExplorerFlyin>(flyIn.CreateInstance(flyIn.GetOrLoadAssembly())))
            {
                Assert.Equal("Inspection Manager", manager.Text);
            }
        }

        [Fact]
        public void TheEditorHelperEncodesAVideoTimeAsHoursMinutesSecondsAndFrames()
        {
            var helper = new InspectionEditorHelper();
            // 1 min 25.48 s at 25 frames per second: frame 12 of second 85
            Assert.Equal("00012512", helper.EncodeTime(85.48, API.VideoReference.TimeCode, 25));
            // frame and counter references keep no time code
            Assert.Equal("00000000", helper.EncodeTime(85.48, API.VideoReference.Frame, 25));
        }

        [Fact]
        public void AnObservationJustPastTwelveOClockIsAtTwelve()
        {
            // the angle runs clockwise from 3 o'clock: 285 lies halfway between 12 (270) and 1 (300)
            using (var point = new PointObservationControl())
            using (var longitudinal = new LongitudinalObservationControl())
            {
                point.SetParams(new System.Drawing.Point(20, 20), 100, 285);
                Assert.Equal(12, point.Clock);
                point.SetParams(new System.Drawing.Point(20, 20), 100, 300);
                Assert.Equal(1, point.Clock);
                longitudinal.SetParams(new System.Drawing.Point(20, 20), 100, 285, 30, LongitudinalObservationControl.LongitudinalObservationStyle.Normal);
                Assert.Equal(12, longitudinal.Clock);
            }
        }
    }
}
