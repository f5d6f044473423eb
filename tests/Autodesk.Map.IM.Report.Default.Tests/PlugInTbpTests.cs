using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Report.Default.Tests
{
    /// <summary>
    /// The report dialog keys its report plug-ins by name and lists a dialog's reports by their reportType;
    /// it writes a new dialog's report as "Default", and the default report files its rows under its own name.
    /// </summary>
    public class PlugInTbpTests
    {
        [Fact]
        public void TheShippedTbpGivesTheReportDialogTheDefaultReportUnderTheNameItsRowsCarry()
        {
            var tbp = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Report.Default.tbp"));
            var plugIn = new PlugIn(new TbpFile(tbp).GetPlugInDefinitions(PlugInType.ReportPlugIn).Single());

            var report = Assert.IsType<Report>((ReportPlugIn)plugIn.CreateInstance());

            Assert.Equal("Default", plugIn.Name);
            Assert.Equal("Default", report.Text());
        }
    }
}
