/*
 * Builds a project tree of root, group "Walls", linear item "Baseboard" and a 10 m line object,
 * then checks what the report database, the workbook report builder and the cost calculator make
 * of it. The database tests read the ADOX tables back column by column. The workbook test builds a
 * report from a workbook processor's selected sheet and summary columns and reads the written
 * report file. The cost test traces one component's formula and unit costs through the object's
 * length. Each instance answers only the project, core services and form that these paths ask for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Calculate;
using Autodesk.Takeoff.Calculate.Engine;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Reports;
using Autodesk.Takeoff.Core.Reports.Database;
using ColumnInfo = Autodesk.Takeoff.Core.Reports.Database.ColumnInfo;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.DataModel.Processor;
using Autodesk.Takeoff.DataModel.Values;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.UOM;
using CrystalDecisions.CrystalReports.Engine;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The report database: the chosen columns become the general, object-property and standard-dimension
    // tables of a temporary database filled from the project's tree; the workbook's print builds its
    // report over such a database with the workbook's columns; an object under an assembly is costed
    // for each component from the component's formula.
    public class ReportDatabaseTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test starts from a fresh tree
        /// built by the constructor.
        /// </summary>
        private readonly TakeoffEntityProcessor mProcessor = new TakeoffEntityProcessor(null);
        private readonly ITakeoffGroup mGroup = TakeoffEntityFactory.CreateGroupEntity("Walls");
        private readonly ILinearTakeoffItem mItem = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
        private readonly ILinearTakeoffObject mLine = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());

        public ReportDatabaseTests()
        {
            ((TakeoffEntity)mProcessor.RootEntity).AppendChild(mGroup);
            ((TakeoffEntity)mGroup).AppendChild(mItem);
            ((TakeoffEntity)mItem).AppendChild(mLine);
            // 10 m is the length the component's formula reads in the cost test.
            mLine.SetValue(TakeoffValueType.Length, ValueFactory.CreateLinearValue(10, UnitOfMeasurement.Meters));
            // The line's one markup sits on "sheet-1"; the cost test's workbook engine is given
            // "sheet-2".
            mLine.MarkupInstanceBrokerList = new List<Markup> { new Markup(mLine, "sheet-1", 1, 1) };
        }

        /// <summary>
        /// Without a workbook, the form answers a null WorkbookProcessor; the section title for any
        /// href reads "Plan 1".
        /// </summary>
        private ITakeoffInstance Instance(IWorkbookProcessor workbook = null)
        {
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", mProcessor }, { "Currency", "$" } });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "TakeoffInstanceEditor", Fake<ITakeoffInstanceEditor>.Of(new Dictionary<string, object> { { "GetSectionTitleByHref", "Plan 1" } }) },
                { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of() },
            });
            return Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "ActiveProject", project }, { "TakeoffCore", core }, { "TakeoffForm", Fake<ITakeoffForm>.Of(new Dictionary<string, object> { { "WorkbookProcessor", workbook } }) },
            });
        }

        private static string[] Columns(DataTable table)
        {
            // Reads the ADOX columns by index, so the names come back in the order the table holds
            // them.
            return Enumerable.Range(0, table.Table.Columns.Count).Select(i => ((ADOX.Column)table.Table.Columns[i]).Name).ToArray();
        }

        [Fact]
        public void ChosenColumnsMakeTheGeneralObjectAndDimensionTablesOfTheProjectsTree()
        {
            TakeoffCrystalReportDatabase database = new TakeoffCrystalReportDatabase(Instance());
            List<ColumnInfo> columns = new[] { TakeoffReportColumnsID.kDescriptionColId, TakeoffReportColumnsID.kTotalColId, TakeoffReportColumnsID.kLocationColId,
                TakeoffReportColumnsID.kLengthColId, TakeoffReportColumnsID.kAreaColId }.Select(TakeoffReportColumnsID.GetColumnInfo).ToList();

            Assert.True(database.Create(new List<ITakeoffEntity> { mGroup, mItem, mLine }, columns, 1, true, false));

            // The columns are split by kind: Description and Total Cost stay in GeneralProperty,
            // Location goes to ObjectProperty, and Length and Area go to StandardDimension.
            Assert.Equal(new[] { "GeneralProperty", "ObjectProperty", "StandardDimension" }, database.Tables.Select(t => t.TableName));
            // The id columns lead the general table, and one key column for each extra table
            // closes it.
            Assert.Equal(new[] { "EntityID", "TypeID", "ParentEntityID", "Description", "Total Cost", "ObjectPropertyID", "StandardDimensionID" }, Columns(database.Tables[0]));
            // ForeignKeys names the table that each key column points to.
            Assert.Equal("ObjectProperty", database.Tables[0].ForeignKeys["ObjectPropertyID"]);
            Assert.Equal(new[] { "ObjectPropertyID", "Location" }, Columns(database.Tables[1]));
            Assert.Equal(new[] { "StandardDimensionID", "Length", "Area" }, Columns(database.Tables[2]));
            // The tables live in a temporary database file named in the connection string.
            Assert.Contains("QTO.Temp.mdb", database.ConnectString);
        }

        [Fact]
        public void WithoutObjectOrDimensionColumnsOnlyTheGeneralTableIsMade()
        {
            TakeoffCrystalReportDatabase database = new TakeoffCrystalReportDatabase(Instance());

            Assert.True(database.Create(new List<ITakeoffEntity> { mItem }, new List<ColumnInfo> { TakeoffReportColumnsID.GetColumnInfo(TakeoffReportColumnsID.kWBSColId) }));

            DataTable general = Assert.Single(database.Tables);
            // Even with no extra tables, the three id columns come before the chosen one.
            Assert.Equal(new[] { "EntityID", "TypeID", "ParentEntityID", "WBS" }, Columns(general));
            // With no entities and no columns, Create gives false.
            Assert.False(database.Create(null, new List<ColumnInfo>()));
        }

        [Fact]
        public void WorkbookReportOfAGroupSheetLaysTheSummaryColumnsOverTheSheetsTree()
        {
            // The selected sheet is the group, so the report covers the group's subtree.
            IWorkbookProcessor workbook = Fake<IWorkbookProcessor>.Of(new Dictionary<string, object>
            {
                { "SelectedSheet", mGroup },
                // Three columns, the second hidden; the builder maps the summary grid's column indexes to report columns.
                { "SummaryViewColumnsInfo", new List<Common.Data.ColumnInfo> { new Common.Data.ColumnInfo(0, 0, 50), new Common.Data.ColumnInfo(1, -1, 50), new Common.Data.ColumnInfo(17, 1, 50) } },
            });

            // BuildReport writes its definition to a file and returns a report document that names
            // that file.
            ReportDocument report = new WorkbookReportBuilder(Instance(workbook), false, true).BuildReport();

            try
            {
                string[] lines = File.ReadAllLines(report.FileName).Select(l => l.Trim()).ToArray();
                // The workbook's report is laid out landscape.
                Assert.Contains("orientation crLandscape", lines);
                Assert.Contains(lines, l => l.StartsWith("table GeneralProperty Provider=Microsoft.Jet.OLEDB.4.0"));
                // Captions are checked by prefix only, so their positions and widths are left
                // open.
                Assert.Contains(lines, l => l.StartsWith("text \"WBS\""));
                Assert.Contains(lines, l => l.StartsWith("text \"Description\""));
                Assert.Contains(lines, l => l.StartsWith("text \"Remarks\""));
                Assert.DoesNotContain(lines, l => l.StartsWith("text \"Quantity 1\""));
            }
            finally
            {
                File.Delete(report.FileName);
            }
        }

        [Fact]
        public void AnObjectsShareOfAComponentComesFromTheComponentsFormulaOnTheObjectsValues()
        {
            // The component's reference item carries the unit costs and what each is counted per:
            // material and time per Quantity1, labour per one, equipment per hour.
            ILinearTakeoffItem reference = TakeoffEntityFactory.CreateLinearItemEntity("Paint");
            reference.MaterialCost.UnitCost = 3;
            reference.MaterialCost.QuantityType = TakeoffQuantityType.Quantity1;
            reference.LaborCost.UnitCost = 5;
            reference.LaborCost.QuantityType = TakeoffQuantityType.One;
            reference.Time.UnitTime = 0.5;
            reference.Time.QuantityType = TakeoffQuantityType.Quantity1;
            reference.EquipmentCost.UnitCost = 2;
            reference.EquipmentCost.QuantityType = TakeoffQuantityType.Hours;
            // Quantity1's formula doubles the object's Length; Quantity2's is empty and yields 0.
            ITakeoffComponent component = Fake<ITakeoffComponent>.Of(new Dictionary<string, object>
            {
                { "Reference", reference },
                { "Quantity1", Fake<IQuantity>.Of(new Dictionary<string, object> { { "Formula", "Length * 2" } }) },
                { "Quantity2", Fake<IQuantity>.Of(new Dictionary<string, object> { { "Formula", string.Empty } }) },
            });
            // Each ref total starts at zero; the call fills them as well as returning the cost.
            double q1 = 0, q2 = 0, time = 0, material = 0, equipment = 0, labor = 0, subcontractor = 0;

            double total = TakeoffCalculatorManager.GetTakeoffObjectCostForComponent(mLine, component, new ReportEngine(),
                ref q1, ref q2, ref time, ref material, ref equipment, ref labor, ref subcontractor);

            // 10 m of line, twice over: 20 at 3 material, 5 labour once, 10 hours at 2 equipment.
            Assert.Equal(new[] { 20.0, 0, 10, 60, 20, 5, 0 }, new[] { q1, q2, time, material, equipment, labor, subcontractor });
            // The returned cost adds material, equipment, labour and subcontractor: 60 + 20 + 5 +
            // 0 = 85, with the 10 hours of time left out.
            Assert.Equal(85, total);
            // An object the engine leaves out costs nothing.
            Assert.Equal(0, TakeoffCalculatorManager.GetTakeoffObjectCostForComponent(mLine, component, new WorkbookEngine(true, "sheet-2"),
                ref q1, ref q2, ref time, ref material, ref equipment, ref labor, ref subcontractor));
        }
    }
}
