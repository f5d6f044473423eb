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
    /// <summary>The where-used view of the copy-design dialog: its Source and Destination groups share one tree.</summary>
    public class CopyDesignWhereUsedControlTests
    {
        [Fact]
        public void SwitchingToDestination_MovesTheTreeIntoThatGroup()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            var settings = new CopyDesignSettings(conn, null);
            using (var form = new Form())
            {
                var view = new CopyDesignWhereUsedControl { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                // with no model yet the view holds no tree model and its tree is empty
                view.SetDataSource(settings, null, false);

                var navBar = view.Controls.OfType<DevExpressDockingNavBarFix>().Single();
                Assert.Equal("Source", navBar.ActiveGroup.Tag);
                var destination = navBar.Groups.Single(g => (string)g.Tag == "Destination");
                Assert.Empty(destination.ControlContainer.Controls.OfType<VaultTreeControl>());

                navBar.ActiveGroup = destination;

                // the one tree now stands in the destination group, which the view shows
                Assert.Single(destination.ControlContainer.Controls.OfType<VaultTreeControl>());
                Assert.True(destination.Expanded);
                Assert.False(navBar.Groups.Single(g => (string)g.Tag == "Source").Expanded);
            }
        }
    }
}
