using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Core.Reports.Database;
using Autodesk.Takeoff.Core.Reports.ReportBuilder;
using Autodesk.Takeoff.Core.Reports.UI;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // Each report style gets its builder from the factory, which lays the selected columns out over the report's
    // sections and saves the definition to the report file that the report document loads.
    public class ReportBuilderTests
    {
        private const string Connection = "Provider=Microsoft.Jet.OLEDB.4.0; Data source = report.mdb";

        private static string[] Build(ReportStyle style, bool pageBreak, params int[] columnIds)
        {
            TakeoffReportProperties properties = new TakeoffReportProperties { ReportStyle = style, PageBreak = pageBreak, ReportName = "Level 1" };
            foreach (int id in columnIds)
            {
                properties.SelectedColumns.Add(TakeoffReportColumnsID.GetColumnInfo(id));
            }
            // The report's general table, as the report database makes it: the entity's own and parent IDs, its type and the columns.
            DataTable general = new DataTable("GeneralProperty", properties.SelectedColumns);
            general.Columns.Add(new ColumnInfo("EntityID", 23, 1, ADOX.DataTypeEnum.adInteger));
            general.Columns.Add(new ColumnInfo("ParentEntityID", 23, 1, ADOX.DataTypeEnum.adInteger));
            general.Columns.Add(new ColumnInfo("TypeID", 23, 1, ADOX.DataTypeEnum.adInteger));
            ADOX.Catalog catalog = new ADOX.CatalogClass();
            catalog.Create(Connection);
            general.CreateTable(catalog);
            CrystalReportBuilder builder = ReportDocumentFactory.GetBuilder(properties);
            builder.CurrencySymbol = "$";
            Assert.True(builder.SetDataBase(Connection, new List<DataTable> { general }));
            builder.Create();
            try
            {
                return File.ReadAllLines(builder.ReportFile).Select(l => l.Trim()).ToArray();
            }
            finally
            {
                File.Delete(builder.ReportFile);
            }
        }

        private static string[] Area(string[] report, string kind)
        {
            return report.SkipWhile(l => !l.StartsWith("area " + kind)).Skip(1).TakeWhile(l => !l.StartsWith("area ")).ToArray();
        }

        [Fact]
        public void GroupReportPutsACaptionAndAFieldPerColumnTheItemRowsAndTheTotalCostUnderItsColumn()
        {
            string[] report = Build(ReportStyle.GroupItemsOnly, false, TakeoffReportColumnsID.kDescriptionColId, TakeoffReportColumnsID.kTotalColId);

            Assert.Contains("table GeneralProperty " + Connection, report);
            Assert.Equal(new[] { "section ReportHeaderSection 600", "text \"Group Items Only\" at 0,0 width 10800", "text \"Level 1\" at 0,300 width 10800" },
                Area(report, "crReportHeader"));
            // Two columns share the width; the last is one narrower.
            Assert.Contains("text \"Description\" at 0,0 width 5400", Area(report, "crPageHeader"));
            Assert.Contains("text \"Total Cost\" at 5400,0 width 5399", Area(report, "crPageHeader"));
            Assert.Equal(new[] { "section DetailSection 300", "field {GeneralProperty.Description} at 0,0 width 5400", "field {GeneralProperty.Total Cost} at 5400,0 width 5399" },
                Area(report, "crDetail"));
            // Grouped on the entity: each item's row shows its WBS across the row and its total cost.
            string[] itemRow = Area(report, "crGroupHeader");
            Assert.Contains("field {GeneralProperty.WBS} at 0,0 width 10799", itemRow);
            Assert.Contains("field {GeneralProperty.Total Cost} at 5400,0 width 5399", itemRow);
            // The total cost column brings the report footer back, its caption spanning the columns before it.
            Assert.Equal(new[] { "section ReportFooterSection 300", "text \"Total Cost\" at 0,0 width 5399", "field {#TotalCost} at 5399,0 width 5399" },
                Area(report, "crReportFooter"));
        }

        [Fact]
        public void SummaryReportSelectsTopLevelRowsAndLeavesTheFooterHiddenWithoutATotalColumn()
        {
            string[] report = Build(ReportStyle.Summary, false, TakeoffReportColumnsID.kWBSColId, TakeoffReportColumnsID.kRemarksColId, TakeoffReportColumnsID.kMaterialColId);

            Assert.Contains("select {GeneralProperty.ParentEntityID} = 0", report);
            Assert.Contains("text \"Summary\" at 0,0 width 10800", Area(report, "crReportHeader"));
            Assert.Equal(new[] { "section DetailSection 300", "field {GeneralProperty.WBS} at 0,0 width 3600", "field {GeneralProperty.Remarks} at 3600,0 width 3600",
                "field {GeneralProperty.Material Cost} at 7200,0 width 3599" }, Area(report, "crDetail"));
            Assert.Contains("area crReportFooter suppressed", report);
        }

        [Fact]
        public void MaterialReportSelectsItemsAndAssembliesGroupsThemByMaterialAndTotalsEachMaterial()
        {
            string[] report = Build(ReportStyle.MaterialItemsOnly, false, TakeoffReportColumnsID.kWBSColId, TakeoffReportColumnsID.kTotalColId);

            Assert.Contains("select {GeneralProperty.TypeID} = 2 or {GeneralProperty.TypeID} = 3", report);
            Assert.Contains("text \"Named Items Only\" at 0,0 width 10800", Area(report, "crReportHeader"));
            // The outer group is the material formula's, with the material's total; the inner one the entity's row.
            string[] groups = report.SkipWhile(l => !l.StartsWith("area crGroupHeader")).TakeWhile(l => !l.StartsWith("area crDetail")).ToArray();
            Assert.Equal(new[] { "area crGroupHeader", "section GroupHeaderSection 300", "field {#Total1} at 5399,0 width 5399", "text \"Materials\" at 0,0 width 10800",
                "area crGroupHeader", "section GroupHeaderSection 300", "field {GeneralProperty.WBS} at 0,0 width 5400",
                "field {GeneralProperty.Total Cost} at 5400,0 width 5399", "text \"\" at 0,0 width 10800" }, groups);
            Assert.Contains("field {#Total0} at 5399,0 width 5399", Area(report, "crReportFooter"));
        }

        [Fact]
        public void WorkbookReportWithPageBreaksPrintsEachTopLevelRowAsASubreportOfItsTree()
        {
            string[] report = Build(ReportStyle.Workbook, true, TakeoffReportColumnsID.kWBSColId, TakeoffReportColumnsID.kTotalColId);

            Assert.Contains("select {GeneralProperty.ParentEntityID} = 0 or {GeneralProperty.ParentEntityID} = 1", report);
            Assert.Contains("area crPageHeader suppressed", report);
            // The subreport has the same table, its columns' captions in its report header and the rows of the page's tree.
            string[] subreport = report.SkipWhile(l => l != "subreport DD").Skip(1).ToArray();
            Assert.Contains("table GeneralProperty " + Connection, subreport);
            Assert.Contains("text \"WBS\" at 0,0 width 5400", Area(subreport, "crReportHeader"));
            Assert.Contains("field {GeneralProperty.Total Cost} at 5400,0 width 5400", Area(subreport, "crGroupHeader"));
        }
    }
}
