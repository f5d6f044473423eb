using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Report.CrystalReports10.Tests
{
    /// <summary>
    /// The report dialog keys its report plug-ins by the tbp name and files a new report's rows
    /// under that name (MyReport writes reportType = PlugIn.Name).
    /// </summary>
    public class PlugInTbpTests
    {
        [Fact]
        public void TheShippedTbpGivesTheReportDialogTheReportEngineReport()
        {
            var tbp = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Autodesk.Map.IM.Report.CrystalReports10.tbp"));
            var plugIn = new PlugIn(new TbpFile(tbp).GetPlugInDefinitions(PlugInType.ReportPlugIn).Single());

            var report = Assert.IsType<MyReport>((ReportPlugIn)plugIn.CreateInstance());

            Assert.Equal("CrystalReports", plugIn.Name);
            Assert.Equal("Crystal Reports 2008", report.Text());
        }
    }
}
