using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using DevExpress.XtraGrid;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>
    /// The vault browser. The in-process server stand-in serves no entity classes, properties or
    /// folders, so a listing can't run here; this covers what the browser does without them.
    /// </summary>
    public class VaultBrowserControlTests
    {
        [Fact]
        public void Browser_WithNeitherConfigurationNorModel_ShowsAnEmptyDetachedGrid()
        {
            using (var browser = new ThemedVaultBrowserControl())
            {
                var grid = (GridControl)browser.Controls.Find("gridControl", true)[0];
                grid.DataSource = new System.Data.DataTable();

                browser.SetDataSource(null, null);

                Assert.Null(grid.DataSource);
                Assert.Empty(((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).Columns);
            }
        }
    }
}
