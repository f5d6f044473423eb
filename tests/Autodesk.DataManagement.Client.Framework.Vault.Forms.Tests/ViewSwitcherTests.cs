/*
 * Checks that the view switcher shows one registered view at a time, matches ids without regard to
 * case, and keeps the current view when asked for an id it doesn't know.
 */
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The switcher that shows one of the copy-design dialog's views at a time.</summary>
    public class ViewSwitcherTests
    {
        [Fact]
        public void Switcher_ShowsOnlyTheChosenViewAndIgnoresUnknownIds()
        {
            using (var form = new Form())
            {
                var switcher = new ViewSwitcher();
                form.Controls.Add(switcher);
                var flat = new Panel();
                var tree = new Panel();
                switcher.AddView(flat, "Flat", "flat");
                switcher.AddView(tree, "Tree", "tree");
                // Showing the form lets Visible reflect real display, which the visibility checks
                // rely on.
                form.Show();

                Assert.Null(switcher.CurrentView);
                // The ids were registered in lower case, so TREE matching shows the lookup ignores
                // case.
                switcher.SwitchView("TREE");
                Assert.Same(tree, switcher.CurrentView);
                Assert.True(tree.Visible);
                Assert.False(flat.Visible);

                switcher.SwitchView("gallery");
                Assert.Same(tree, switcher.CurrentView);
                Assert.Equal(2, switcher.ViewCount);
            }
        }
    }
}
