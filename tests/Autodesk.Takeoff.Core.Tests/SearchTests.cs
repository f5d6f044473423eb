/*
 * Builds a small entity tree and a document list behind a project, shows the search control on a
 * form and runs the search command with the text "wall". It then selects result nodes and checks
 * which result panel is visible. A local command records how often the view-search command runs.
 * The control's nested children are found by walking the control tree, so the test depends on no
 * child names except the select button's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Search;
using Autodesk.Takeoff.Core.Search.UI;
using Autodesk.Takeoff.Core.Selection;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The search command runs the search palette's control: the project's entities whose name holds the
    // text are listed under the result, then the documents whose title holds it, and picking an entity shows its
    // group, object or instance panel.
    public class SearchTests
    {
        /// <summary>
        /// Counts its runs; the core hands it out for the VIEWSEARCH identifier, and the search is
        /// expected to run it once.
        /// </summary>
        private class ViewSearchCommand : ACommand
        {
            public int Runs;
            public ViewSearchCommand() : base(null) { }
            public override void DoExecute() { Runs++; }
        }

        /// <summary>
        /// Walks depth first, yielding a control before its descendants and still searching inside
        /// a control that matched.
        /// </summary>
        private static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T) yield return (T)child;
                foreach (T inner in All<T>(child)) yield return inner;
            }
        }

        [Fact]
        public void SearchListsMatchingEntitiesAndPickingOneShowsItsPanel()
        {
            // Matching ignores case: "Walls north", "Wall paint" and "Paint WALL 1" all hold
            // "wall", while "Floor tiles" at the top level does not.
            ITakeoffGroup walls = TakeoffEntityFactory.CreateGroupEntity("Walls north");
            walls.Remarks = "Outer";
            ITakeoffEntity paint = TakeoffEntityFactory.CreateAreaItemEntity("Wall paint");
            ((TakeoffEntity)walls).AppendChild(paint);
            ((TakeoffEntity)paint).AppendChild(TakeoffEntityFactory.CreateAreaObjectEntity("Paint WALL 1", Guid.NewGuid().ToString()));
            ITakeoffEntity floor = TakeoffEntityFactory.CreateAreaItemEntity("Floor tiles");

            ViewSearchCommand viewSearch = new ViewSearchCommand();
            TakeoffSelectionSet selection = new TakeoffSelectionSet();
            Dictionary<string, object> coreAnswers = new Dictionary<string, object>
            {
                { "SelectionSet", selection },
                { "TakeoffInstanceEditor", Fake<ITakeoffInstanceEditor>.Of() },
                { "GetCommandByIdentifier", (Func<object[], object>)(a => (string)a[0] == "VIEWSEARCH" ? viewSearch : null) },
            };
            ITakeoffCore core = Fake<ITakeoffCore>.Of(coreAnswers);
            ITakeoffRoot root = Fake<ITakeoffRoot>.Of(new Dictionary<string, object> { { "Children", new[] { (ITakeoffEntity)walls, floor } } });
            // The folder "Plans" does not match, yet its child "North wall elevation" is found;
            // "Roof" is not.
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object>
            {
                { "EntityProcessor", Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object> { { "RootEntity", root } }) },
                { "DocumentManager", Fake<IDocumentManager>.Of(new Dictionary<string, object> { { "Elements", new List<IDocumentElement>
                    {
                        Fake<IFolder>.Of(new Dictionary<string, object> { { "Title", "Plans" }, { "Children", new[] { Fake<IDocumentElement>.Of(new Dictionary<string, object> { { "Title", "North wall elevation" } }) } } }),
                        Fake<IDocumentElement>.Of(new Dictionary<string, object> { { "Title", "Roof" } }),
                    } } }) },
            });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "ActiveProject", project } });

            using (Form palette = new Form())
            using (SearchControl search = new SearchControl(instance))
            {
                search.Dock = DockStyle.Fill;
                palette.Controls.Add(search);
                // Showing the form matters, because a control's Visible reads false while its
                // parent form is hidden, and the panel checks rely on it.
                palette.Show();
                // Registered with the core once the control exists, before the command runs.
                coreAnswers["SearchControl"] = search;

                SearchCommand command = new SearchCommand(instance);
                // Tag carries the search text.
                command.Tag = "wall";
                command.Execute();

                // One result node holds the hits: entities in tree order first, then the
                // documents.
                TreeNode result = All<TreeView>(search).Single().Nodes.Cast<TreeNode>().Single();
                Assert.Equal(new[] { "Walls north", "Wall paint", "Paint WALL 1", "North wall elevation" }, result.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
                Assert.Equal(1, viewSearch.Runs);

                SearchGroupResultPanel groupPanel = All<SearchGroupResultPanel>(search).Single();
                SearchObjectResultPanel objectPanel = All<SearchObjectResultPanel>(search).Single();
                // Selecting a node swaps which panel is visible.
                result.TreeView.SelectedNode = result.Nodes[0];
                Assert.True(groupPanel.Visible);
                Assert.False(objectPanel.Visible);
                // The group's remarks are shown with a full stop added.
                Assert.Contains(All<Control>(groupPanel), c => c.Text == "Outer.");
                // Its select button selects the group for the locate that follows.
                All<Button>(groupPanel).Single(b => b.Name == "mSelect").PerformClick();
                Assert.Equal(new[] { walls }, selection.SelectedEntity);

                // Node 1 is the item and shows the object panel; node 2, the object, shows the
                // instance panel.
                SearchInstanceResultPanel instancePanel = All<SearchInstanceResultPanel>(search).Single();
                result.TreeView.SelectedNode = result.Nodes[1];
                Assert.False(groupPanel.Visible);
                Assert.True(objectPanel.Visible);

                result.TreeView.SelectedNode = result.Nodes[2];
                Assert.False(objectPanel.Visible);
                Assert.True(instancePanel.Visible);

            }
        }
    }
}
