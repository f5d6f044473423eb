/*
 * Each test gets a fresh temp folder and an application started with its own settings file there.
 * The constructor creates and opens a project file, imports one empty PDF as the only sheet, and
 * activates it. Dispose closes the project, disposes the main form and deletes the folder. Helpers
 * run commands by identifier, click main-menu entries by name or text, create a group with an
 * item, and measure areas on the sheet. The tests check project state, window title, tools,
 * assignment, costs, reports, undo and redo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.Core.Utilities;
using Autodesk.Takeoff.Geometry2D;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Utilities.Types;
using Autodesk.Takeoff.Utilities.UOM;
using Xunit;

namespace Autodesk.Takeoff.Tests
{
    // The takeoff program as its user runs it: the application starts its instance, core and main
    // window, a new project is opened in it, and the jobs run through the real core and its menus.
    public class TakeoffProgramTests : IDisposable
    {
        /// <summary>
        /// A GUID folder keeps each test's project, settings and drawing apart from other runs.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "takeoff-" + Guid.NewGuid().ToString("N"));
        private readonly string mProjectFile;
        private readonly TakeoffInstance mInstance;

        public TakeoffProgramTests()
        {
            Directory.CreateDirectory(mFolder);
            mProjectFile = Path.Combine(mFolder, "Office.db");
            // Keeping the settings file in the test folder means the recent-file list starts empty
            // for each test.
            mInstance = new TakeoffApplication().Start(Path.Combine(mFolder, "TakeoffSettings.xml"));
            // the new-project wizard's last page has the core's importer make the project file
            Assert.True(Core.TakeoffFileImport.CreateProjectFile(mProjectFile, string.Empty, mProjectFile, true));
            mInstance.TakeoffForm.Form.Show();
            ((TakeoffForm)mInstance.TakeoffForm).OpenFile(mProjectFile);
            // a drawing is added to the project and its sheet opened
            File.WriteAllText(Path.Combine(mFolder, "Level 1.pdf"), string.Empty);
            // ImportFiles adds the empty PDF; Single then requires it to have produced exactly one
            // sheet section.
            IDocumentManager documents = mInstance.ActiveProject.DocumentManager;
            documents.ImportFiles(new[] { Path.Combine(mFolder, "Level 1.pdf") }, false);
            mSheet = documents.Elements.OfType<ISheetSection>().Single();
            // Activating the sheet makes it the one measurements go onto; MeasureArea and the line
            // test use its Href.
            documents.DataProcessor.Activate(mSheet);
        }

        private readonly ISheetSection mSheet;

        public void Dispose()
        {
            // The project is closed before the folder is deleted, since its database file lies
            // inside it.
            mInstance.CloseProject();
            mInstance.TakeoffForm.Form.Dispose();
            Directory.Delete(mFolder, true);
        }

        private ITakeoffCore Core
        {
            get { return mInstance.TakeoffCore; }
        }

        private void Run(string command, CmdContext context)
        {
            // ExcuteCommand runs a command by identifier with the given context, as a menu or
            // toolbar would.
            Core.TakeoffCommandsManager.ExcuteCommand(command, context);
        }

        private void Click(params string[] path)
        {
            // The walk starts from the MenuStrip found by the control name "MainMenu".
            ToolStripItemCollection items = ((MenuStrip)mInstance.TakeoffForm.Form.Controls["MainMenu"]).Items;
            ToolStripMenuItem item = null;
            foreach (string name in path)
            {
                // Each step matches by Name or Text, so "&File" finds the top menu and identifiers
                // find its entries. Single fails the test on no match or several.
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Name == name || i.Text == name);
                items = item.DropDownItems;
            }
            // A disabled menu entry fails the test here before the click is attempted.
            Assert.True(item.Enabled);
            item.PerformClick();
        }

        // An item in a group, made as the takeoff list makes a new group and item.
        private T NewItem<T>(TakeoffEntityType type, string name, out ITakeoffGroup group) where T : ITakeoffItem
        {
            // The new group becomes the selection's last focused entity, which is how it is picked
            // up on the next line.
            Run(CommandIdentifiers.CreateTakeoffGroupCmd, null);
            group = (ITakeoffGroup)Core.SelectionSet.LastFocusedEntity;
            T item = (T)TakeoffEntityBuilder.CreateTakeoffItem(mInstance, type, name);
            // The item joins the group through an undoable command block, so Undo can take it back
            // out.
            Core.OnCommandEvent(new UndoableCommandBlock(new Autodesk.Takeoff.Core.Commands.Undoable.CreateTakeoffItemCmd(mInstance, item, group, false)));
            return item;
        }

        private IAreaTakeoffItem NewFloor(out ITakeoffGroup group)
        {
            return NewItem<IAreaTakeoffItem>(TakeoffEntityType.Area, "Floor", out group);
        }

        private ITakeoffObject MeasureArea(double area)
        {
            // The area is sent in metres on the active sheet; the created object becomes the last
            // focused entity.
            Run(CommandIdentifiers.CreateTakeoffAreaObjectCmd, new CreateTakeoffAreaObjectContext(mSheet.Href, 7, area, 15, UnitOfMeasurement.Meters, Core.GeometryProcessor));
            return (ITakeoffObject)Core.SelectionSet.LastFocusedEntity;
        }

        /// <summary>
        /// Flattens the tree depth first, each node before its children.
        /// </summary>
        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        [Fact]
        public void TheMainWindowOpensWithTheProject()
        {
            TakeoffProject project = Assert.IsType<TakeoffProject>(mInstance.ActiveProject);
            Assert.Equal(TakeoffProjectState.Loaded, project.State);
            Assert.True(project.IsMetric);
            // The trailing "*" marks unsaved changes; it goes away after Save, and after Close the
            // title is just "Takeoff".
            Assert.Equal("Takeoff - " + mProjectFile + "*", mInstance.TakeoffForm.Form.Text);
            // The project opened is the only entry in the recent-file list.
            Assert.Equal(new[] { mProjectFile }, mInstance.TakeoffSettings.RecentFileList.Cast<string>());
            Assert.Same(Core.ViewerControl, mInstance.TakeoffForm.WorkingArea.CurrentControl);
            Assert.True(Core.GetCommandByIdentifier(CommandIdentifiers.Close).Enabled);

            // the sheet added has changed the project: saved, it closes without asking
            Assert.True(project.IsDirty);
            Click("&File", CommandIdentifiers.Save);
            Assert.False(project.IsDirty);
            Assert.Equal("Takeoff - " + mProjectFile, mInstance.TakeoffForm.Form.Text);
            Click("&File", CommandIdentifiers.Close);
            Assert.Null(mInstance.ActiveProject);
            Assert.Equal("Takeoff", mInstance.TakeoffForm.Form.Text);
        }

        [Fact]
        public void AreaMeasuredByHandBecomesAnObjectOfTheFocusedItemAndIsStoredWithTheProject()
        {
            ITakeoffGroup group;
            // Selecting the floor before measuring makes the new area one of its objects, named
            // after it.
            IAreaTakeoffItem floor = NewFloor(out group);
            Core.SelectionSet.Select(floor);

            ITakeoffObject area = MeasureArea(12.5);

            Assert.Same(floor, area.Parent);
            Assert.Equal("Floor", area.Name);
            Assert.Equal(EntitySource.Manual, area.Source);
            Assert.True(area.IsOnSection(mSheet.Href));
            Assert.Equal(12.5, area.GetValue(TakeoffValueType.Area).Value, 9);
            Assert.True(mInstance.ActiveProject.IsDirty);
            Assert.EndsWith("*", mInstance.TakeoffForm.Form.Text);
            // Reopening the file and looking the object up by its DatabaseID shows the area and
            // its parent were written to the database.
            mInstance.OpenProject(mProjectFile);
            ITakeoffEntity stored = mInstance.ActiveProject.EntityProcessor.GetTakeoffEntity(area.DatabaseID);
            Assert.Equal("Floor", stored.Parent.Name);
            Assert.Equal(12.5, stored.GetValue(TakeoffValueType.Area).Value, 9);
        }

        [Fact]
        public void LineDrawnWithTheLinearToolBecomesAnObjectOfTheFocusedItem()
        {
            ITakeoffGroup group;
            ILinearTakeoffItem wall = NewItem<ILinearTakeoffItem>(TakeoffEntityType.Linear, "Wall", out group);
            Core.SelectionSet.Select(wall);
            // Executing the tool command sets both the viewer's current tool and the tools
            // manager's active tool.
            Core.GetCommandByIdentifier(CommandIdentifiers.TakeoffPolylineLinear).Execute();
            CompositeViewer viewer = (CompositeViewer)Core.ViewerControl;
            Assert.Equal(ViewerTool.TakeoffPolyLineLinear, viewer.CurrentViewerTool);
            Assert.Equal(CommandIdentifiers.TakeoffPolylineLinear, Core.ToolsManager.ActiveTool);

            // The tool's Id and the line's MarkupId are both 3, tying the drawn polyline to this
            // measurement of 4 feet.
            TakeoffToolData tool = new TakeoffToolData { Id = 3, Type = TakeoffType.LinearType, Unit = UnitOfMeasurement.Feet, Measurement = 4 };
            TakeoffGeomData line = new TakeoffGeomData { MarkupId = 3, Href = mSheet.Href, Type = eMarkupType.PolyLine, CommandType = (int)MarkupGeomCmdType.Create_Geom_Command };
            // The measurement is created before the create command that refers to it is sent.
            viewer.TakeoffToolsMediator.CreateMeasurement(tool);
            viewer.TakeoffToolsMediator.SendToolsCommands(new GroupCommandEventArgs(new[] { new ACommandParam(TakeoffCommandType.CreateCommand, tool, line) }, false, false, true, false));

            ITakeoffObject drawn = (ITakeoffObject)Assert.Single(wall.Children);
            Assert.Equal(4, drawn.GetValue(TakeoffValueType.Length).Value, 9);
            // The line's single markup instance sits on the active sheet.
            Assert.Equal(mSheet.Href, Assert.Single(drawn.MarkupInstanceBrokerList).URI);
        }

        [Fact]
        public void ObjectAssignedToAnItemTakesItsCostsWhichRollUpToTheGroup()
        {
            ITakeoffGroup group;
            IAreaTakeoffItem floor = NewFloor(out group);
            // With nothing selected, the measured area gets no parent, so the assignment below is
            // what moves it to Floor.
            Core.SelectionSet.ClearSelection();
            ITakeoffObject area = MeasureArea(20);
            Assert.NotSame(floor, area.Parent);

            // Assign: the browse dialog offers the project's items and Floor is ticked.
            Core.SelectionSet.Select(area);
            // AssignmentCmd shows a modal dialog and only returns once it closes. A Windows Forms
            // timer ticks on the UI thread while that dialog runs its message loop, so every 100
            // ms it looks for the dialog and answers it.
            Timer user = new Timer { Interval = 100 };
            user.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "ObjectBrowseDlg");
                if (dialog != null)
                {
                    // Stopped first so a later tick does not act on the dialog again.
                    user.Stop();
                    ((TreeView)dialog.Controls[0]).Nodes.Find("Floor", true).Concat(All(((TreeView)dialog.Controls[0]).Nodes)).First(n => n.Text == "Floor").Checked = true;
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            user.Start();
            Run(CommandIdentifiers.AssignmentCmd, null);
            Assert.Same(floor, area.Parent);

            // the equipment is costed per object
            ICost equipment = (ICost)QuantityModifyHelper.GetCost(floor, CostType.Equipment).Clone();
            QuantityModifyHelper.UpdateUnitCost(equipment, 3, CostType.Equipment);
            Run(CommandIdentifiers.CostModifyCmd, new TakeoffItemCostModifyContext(new Dictionary<KeyValuePair<ITakeoffItem, CostType>, ICost>
            {
                { new KeyValuePair<ITakeoffItem, CostType>(floor, CostType.Equipment), equipment },
            }));

            // One object at 3 per object gives 3. The group's total is 3 because the floor is its
            // only costed item.
            Assert.Equal(3, floor.EquipmentTotalCost, 9);
            Assert.Equal(3, group.TotalCost, 9);
        }

        [Fact]
        public void ReportOfTheProjectIsMadeAndKeptAsARecentReport()
        {
            ITakeoffGroup group;
            NewFloor(out group);
            // The same timer approach answers the modal report dialog that CreateReports opens.
            Timer user = new Timer { Interval = 100 };
            user.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CreateReportDlg");
                if (dialog != null)
                {
                    user.Stop();
                    // The report is named "Costs", and the first entry in the list is ticked.
                    dialog.Controls[3].Text = "Costs";
                    ((CheckedListBox)dialog.Controls[0]).SetItemChecked(0, true);
                    ((Button)dialog.AcceptButton).PerformClick();
                }
            };
            user.Start();

            Core.GetCommandByIdentifier(CommandIdentifiers.CreateReports).Execute();

            Report report = (Report)Core.ReportViewer;
            // The report's file holds the name typed into the dialog.
            Assert.Contains("Costs", File.ReadAllText(report.ReportDocument.FileName));
            Assert.Contains(group, report.ReportProperties.SelectedEntities);
            // The project settings keep exactly one report template, carrying the report's name.
            Assert.Equal(report.ReportProperties.ReportName, Assert.Single(mInstance.ActiveProject.ProjectSettings.TakeoffCrystalReportTemplate).ReportName);
        }

        [Fact]
        public void UndoTakesTheMeasuredObjectAwayAndRedoBringsItBack()
        {
            ITakeoffGroup group;
            IAreaTakeoffItem floor = NewFloor(out group);
            Core.SelectionSet.Select(floor);
            ITakeoffObject area = MeasureArea(5);

            // Undo through the Edit menu removes the measured area from the floor.
            Click("&Edit", CommandIdentifiers.Undo);
            Assert.Empty(floor.Children);

            Click("&Edit", CommandIdentifiers.Redo);
            // Redo brings back the same object instance, not a new copy.
            Assert.Same(area, Assert.Single(floor.Children));
        }
    }
}
