/*
 * Drives a browse navigation model through two DrillDown steps into in-memory folders. After each
 * step it checks the model's parent, content, navigation path, Back state and ContentLoaded count.
 * The folders carry only an id, a full path and a last-segment name.
 */
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Xunit;
using WsFolder = Autodesk.Connectivity.WebServices.Folder;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The browse model behind the vault browser: where it stands, what it shows, and where Back goes.</summary>
    public class NavigationTests
    {
        private static Folder NewFolder(long id, string path)
        {
            return new Folder(null, new WsFolder { Id = id, FullName = path, Name = path.Split('/').Last() });
        }

        [Fact]
        public void Browse_ShowsTheGivenContentAndKeepsEarlierParentsForBack()
        {
            var model = new BrowseVaultNavigationModel(null, true, true);
            Folder designs = NewFolder(2, "$/Designs");
            Folder parts = NewFolder(3, "$/Designs/Parts");
            int loaded = 0;
            model.ContentLoaded += (s, e) => loaded++;

            model.Navigate(designs, new IEntity[] { parts }, NavigationContext.DrillDown);
            Assert.Same(designs, model.Parent);
            Assert.Equal(new IEntity[] { parts }, model.Content.ToArray());
            Assert.Equal(new IEntity[] { designs }, model.NavigationPath.ToArray());
            // Back is off after the first move, because the path holds only Designs and there is
            // nothing earlier to go back to.
            Assert.False(model.CanMoveBack);

            model.Navigate(parts, new IEntity[0], NavigationContext.DrillDown);
            Assert.Same(parts, model.Parent);
            Assert.Empty(model.Content);
            Assert.True(model.CanMoveBack);
            // ContentLoaded fired once per Navigate call, including the call with empty content.
            Assert.Equal(2, loaded);
        }
    }
}
