/*
 * Checks that the copy-design actions control, shown in a form and given settings, builds a
 * navigation-pane bar. The bar has one group per action, in the order Copy, Reuse, Replace,
 * Exclude, Remove, Edit, and each group holds exactly one browser grid. Copy starts active with an
 * icon, and setting ActiveGroup switches to another group.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The actions view of the copy-design dialog: one group with its own grid for each copy-design action.</summary>
    public class CopyDesignActionsControlTests
    {
        [Fact]
        public void Opening_ShowsAGroupAndGridPerActionAsANavigationPane()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            using (var form = new Form())
            {
                var view = new CopyDesignActionsControl { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                // showing the view fixes its group containers and themes the bar
                form.Show();
                // The data source is set only after Show, once the group containers exist.
                view.SetDataSource(new CopyDesignSettings(conn, null), null, false);

                // The control must hold exactly one navigation bar.
                var navBar = view.Controls.OfType<DevExpressDockingNavBarFix>().Single();
                Assert.Equal("NavigationPane", navBar.PaintStyleName);
                Assert.False(navBar.HideGroupCaptions);
                // Each group's tag names its action, and the tags come in this order.
                Assert.Equal(new[] { "Copy", "Reuse", "Replace", "Exclude", "Remove", "Edit" }, navBar.Groups.Select(g => (string)g.Tag).ToArray());
                Assert.All(navBar.Groups, g => Assert.Single(g.ControlContainer.Controls.OfType<VaultBrowserControl>()));
                Assert.Equal("Copy", navBar.ActiveGroup.Tag);
                Assert.NotNull(navBar.ActiveGroup.SmallImage);

                // Setting ActiveGroup is the way a different action's grid is brought into view.
                navBar.ActiveGroup = navBar.Groups.Single(g => (string)g.Tag == "Reuse");
                Assert.Equal("Reuse", navBar.ActiveGroup.Tag);
            }
        }
    }
}
