using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Plot.Components.PlotLibrary;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    /// <summary>
    /// The plot library's tree: a plain click selects one node in place of the ones before and tells
    /// the library which nodes are selected now.
    /// </summary>
    public class PltTreeViewTests
    {
        [Fact]
        public void APlainClickSelectsTheNodeAloneAndReportsTheSelection()
        {
            using (var form = new Form())
            using (var tree = new PltTreeView { MultiSelect = true })
            {
                form.Controls.Add(tree);
                form.Show();
                var root = tree.Nodes.Add("Library");
                var first = root.Nodes.Add("Plots");
                var second = root.Nodes.Add("Templates");
                Assert.Same(root, tree.RootNode);

                var reported = new List<ICollection<TreeNode>>();
                tree.SelectionChanged += (s, e) => reported.Add(e.SelectedItems);

                tree.SelectedNode = first;
                tree.SelectedNode = second;

                Assert.Equal(new[] { second }, tree.SelectedNodes);
                Assert.Equal(2, reported.Count);
                Assert.Same(tree.SelectedNodes, reported[1]);

                // a second root leaves the tree without a single root
                tree.Nodes.Add("Other");
                Assert.Null(tree.RootNode);
            }
        }
    }
}
