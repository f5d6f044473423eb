/*
 * Checks the editor that the copy-design folder view gives the destination-path property, and how
 * that editor validates a typed value. The view is hosted on a shown form and given settings with
 * no model. The test then reads the view's private editor provider by reflection, because the view
 * exposes no member for it. A vault path with a trailing space must be accepted and trimmed. A
 * local path must be refused, the value must be set back to the last accepted path, and error text
 * must be set.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using DevExpress.XtraEditors.Controls;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The folder view of the copy-design dialog: its cells' editors and their checks.</summary>
    public class CopyDesignFolderViewControlTests
    {
        [Fact]
        public void DestinationPathEdit_TakesVaultPathsAndPutsBackOthers()
        {
            var conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);
            using (var form = new Form())
            {
                var view = new CopyDesignFolderViewControl { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                // with no model yet the view clears its tree; the editor provider is set on every call
                view.SetDataSource(new CopyDesignSettings(conn, null), null, false);
                // GetField returns null when no field has this name, so renaming the field makes
                // GetValue throw a NullReferenceException here.
                var provider = (IPropertyEditorProvider)typeof(CopyDesignFolderViewControl)
                    .GetField("m_treeViewPropertyEditorProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                // Single throws unless exactly one custom definition has this system name.
                var destination = CopyDesignPropertyUtils.DefinitionCustomPropDefs.Single(p => p.SystemName == "CopyDesign:DestinationPath");

                Assert.Equal(Currency.PropertyEditor.VaultFolderEditorTextBox, provider.GetEditor(destination));

                object value = "$/Designs/New ";
                // The value goes by reference because validation may rewrite it; here
                // "$/Designs/New " must come back as "$/Designs/New".
                Assert.True(provider.ValidatePropertyEdit(null, null, destination, ref value, new BaseContainerValidateEditorEventArgs(value)));
                Assert.Equal("$/Designs/New", value);

                object invalid = "C:/Designs";
                var args = new BaseContainerValidateEditorEventArgs(invalid);
                Assert.False(provider.ValidatePropertyEdit(null, null, destination, ref invalid, args));
                // After the refusal, the variable no longer holds "C:/Designs" but the path
                // accepted just before.
                Assert.Equal("$/Designs/New", invalid);
                Assert.False(string.IsNullOrEmpty(args.ErrorText));
            }
        }
    }
}
