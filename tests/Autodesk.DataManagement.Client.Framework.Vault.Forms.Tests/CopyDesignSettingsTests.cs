/*
 * Checks what copy-design settings do for a connection whose vault has no revisions. Files must be
 * the only copied entity class. The settings must also set the initial columns of a tree view and
 * a browser view. A helper builds a property dictionary of string definitions in the given order.
 * The tree and the browser each get every candidate column, and the expected lists fix which
 * columns are chosen and in what order. Revision, State and CategoryGlyph appear in neither list.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection.Implementation;
using Xunit;
using DataType = Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties.PropertyDefinition.PropertyDataType;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The copy-design settings give files as the copied entities and lay out the tree and the browser columns.</summary>
    public class CopyDesignSettingsTests
    {
        private static PropertyDefinitionDictionary Columns(params string[] names)
        {
            var dictionary = new PropertyDefinitionDictionary();
            // Ids count up from 1, one per name, so the nine tree columns get ids 1 to 9.
            long id = 1;
            foreach (string name in names)
            {
                dictionary.Add(new PropertyDefinition(id++, new List<PropertyDefinitionToEntityClassAssociation>(), name, name, DataType.String));
            }
            return dictionary;
        }

        [Fact]
        public void InitializeView_LaysOutTheTreeAndTheBrowserWithoutRevisionColumnsOnAVaultWithoutRevisions()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            ((ConfigurationManager)conn.ConfigurationManager).SupportsRevisions = false;
            var settings = new CopyDesignSettings(conn, null);
            Assert.Equal(new[] { "FILE" }, settings.OptionsExtensibility.SupportedEntityClassIds.ToArray());

            // Only the tree's dictionary adds the reference count; without it, that column must
            // not appear in the browser's list.
            var all = new[] { "Name", "ClientFileName", "Revision", "State", "CategoryGlyph", "CopyDesign:DestinationPath",
                              "CopyDesign:Action", "CopyDesign:ActionStatus" };
            // the tree shows the reference count where it is defined
            var tree = new VaultTreeControl.Configuration(conn, "tree", Columns(all.Concat(new[] { "CopyDesign:ReferenceCount" }).ToArray()));
            settings.OptionsExtensibility.InitializeView(tree);
            // The tree leads with Name and places the reference count between the action and the
            // action status.
            Assert.Equal(new[] { "Name", "CopyDesign:DestinationPath", "CopyDesign:Action", "CopyDesign:ReferenceCount", "CopyDesign:ActionStatus" }, tree.InitialColumns);

            // the browser leads with the file name
            var browser = new VaultBrowserControl.Configuration(conn, "browser", Columns(all));
            settings.OptionsExtensibility.InitializeView(browser);
            // The browser leads with the file name, then the action, then Name, so the same
            // candidates come out in a different order than in the tree.
            Assert.Equal(new[] { "ClientFileName", "CopyDesign:Action", "Name", "CopyDesign:DestinationPath", "CopyDesign:ActionStatus" }, browser.InitialColumns);
        }
    }
}
