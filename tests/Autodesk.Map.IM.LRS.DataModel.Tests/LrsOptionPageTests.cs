/*
 * Loads the data model's tbp file from the test output directory and creates the single document
 * option page it declares. It then reads a private radio button by reflection to check the caption
 * of one choice.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.LRS.DataModel.Forms.OptionPage;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.LRS.DataModel.Tests
{
    /// <summary>
    /// The LRS document option page joins the document's options through the plug-in file beside the assembly.
    /// </summary>
    public class LrsOptionPageTests
    {
        [Fact]
        public void ThePlugInFileCreatesTheLrsOptionPageWithItsChoices()
        {
            var file = new TbpFile(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.LRS.DataModel.tbp")));

            var page = Assert.IsType<LrsDocumentOptionPage>(new Autodesk.Map.IM.Forms.PlugIn(file.GetPlugInDefinitions(PlugInType.DocumentOptionPage).Single()).CreateInstance());

            // The field name must match the page's private field exactly; if it does not, GetField
            // returns null and the test fails with a null reference.
            var trim = (Autodesk.Map.IM.Forms.RadioButton)typeof(LrsDocumentOptionPage).GetField("radioButton7", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
            Assert.Equal("Trim the removed part", trim.Text);
        }
    }
}
