/*
 * Wires a project with two saved report templates, a form that records each recent-reports list it
 * is given, a real project event manager and a real report viewer into one instance. It then loads
 * the project and runs the recent-reports command. The core's answers stay in a dictionary, so the
 * viewer and the command lookup can be added once they exist, before the history functor hooks the
 * project events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events.Projects;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.Core.ProjectFunctors;
using Autodesk.Takeoff.Core.Reports.Database;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.DataModel.Processor;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The recent reports: when a project loads, its saved report templates fill the recent-reports list;
    // running one moves it to the front of the project's list and has the report viewer make it again,
    // after which the list is read once more.
    public class ReportCommandsTests
    {
        private static TakeoffCrystalReportTemplate Template(string name, ReportStyle style)
        {
            // SelectColumns holds a comma list of column ids, trailing comma included; the test
            // expects it to come back as the description and total-cost columns.
            return new TakeoffCrystalReportTemplate { ReportName = name, ReportStyle = (int)style, SelectColumns = "1,14," };
        }

        private static string[] Names(IEnumerable templates)
        {
            return templates.Cast<TakeoffCrystalReportTemplate>().Select(t => t.ReportName).ToArray();
        }

        [Fact]
        public void LoadedProjectListsItsRecentReportsAndRunningOneMakesItAgainFirstInTheList()
        {
            List<TakeoffCrystalReportTemplate> saved = new List<TakeoffCrystalReportTemplate> { Template("Costs", ReportStyle.Summary), Template("Walls", ReportStyle.GroupItemsOnly) };
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object>
            {
                { "ProjectSettings", Fake<ITakeoffProjectSettings>.Of(new Dictionary<string, object> { { "TakeoffCrystalReportTemplate", saved } }) },
                { "EntityProcessor", new TakeoffEntityProcessor(null) },
                { "Currency", "$" },
            });
            // shown keeps the last list handed to the form, and lists counts the calls.
            ArrayList shown = null;
            int lists = 0;
            // Active index 1 picks "Walls", the second saved template, when the command runs.
            ITakeoffForm form = Fake<ITakeoffForm>.Of(new Dictionary<string, object>
            {
                { "ActiveRecentReportIndex", 1 },
                { "SetRecentReportsList", (Func<object[], object>)(a => { shown = (ArrayList)a[0]; lists++; return null; }) },
            });
            ProjectEventManager projectEvents = new ProjectEventManager();
            Dictionary<string, object> coreAnswers = new Dictionary<string, object> { { "ProjectEventManager", projectEvents } };
            ITakeoffCore core = Fake<ITakeoffCore>.Of(coreAnswers);
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "ActiveProject", project }, { "TakeoffForm", form }, { "TakeoffCore", core }, { "TakeoffSettings", Fake<ITakeoffSettings>.Of() },
            });
            RecentReportsCommand recent = new RecentReportsCommand(instance);
            using (Report viewer = new Report(instance))
            {
                // Added after the core is built, because the viewer takes the instance first; the
                // core keeps answering from this same dictionary.
                coreAnswers["ReportViewer"] = viewer;
                coreAnswers["GetCommandByIdentifier"] = (Func<object[], object>)(a => (string)a[0] == "RECENTREPORTS" ? recent : null);
                // The Loaded notice below fills the list only once this has run.
                new CreateReportHistoryFunctor().ApplyTo(core);

                projectEvents.Notify("Loaded", new ProjectEventArgs(project));

                Assert.True(recent.Enabled);
                Assert.Equal(new[] { "Costs", "Walls" }, Names(shown));

                // Moves "Walls" from index 1 to the front of the saved list itself and rebuilds
                // that report in the viewer.
                recent.Execute();

                Assert.Equal(new[] { "Walls", "Costs" }, Names(saved));
                Assert.Equal(ReportStyle.GroupItemsOnly, viewer.ReportProperties.ReportStyle);
                Assert.Equal(new[] { TakeoffReportColumnsID.kDescriptionColId, TakeoffReportColumnsID.kTotalColId }, viewer.ReportProperties.SelectedColumns.Select(c => c.ColumnID));
                try
                {
                    string[] report = File.ReadAllLines(viewer.ReportDocument.FileName).Select(l => l.Trim()).ToArray();
                    Assert.Contains("text \"Group Items Only\" at 0,0 width 10800", report);
                    // The report name is printed under the style's title, one 300-unit row down.
                    Assert.Contains("text \"Walls\" at 0,300 width 10800", report);
                }
                finally
                {
                    // The report file that was made is removed even when an assertion fails.
                    File.Delete(viewer.ReportDocument.FileName);
                }
                // The viewer's report-made event had the list read again.
                Assert.Equal(2, lists);
                Assert.Equal(new[] { "Walls", "Costs" }, Names(shown));
            }
        }
    }
}
