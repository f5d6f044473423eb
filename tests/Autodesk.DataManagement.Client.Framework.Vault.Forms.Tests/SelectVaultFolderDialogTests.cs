/*
 * Checks the select-folder dialog's tree against an in-memory folder tree, and the create-folder
 * dialog against a view model for planned folders. FolderTree answers each child request with an
 * already completed task and looks up children by the parent's name, so the tree can expand and
 * select a path without a server. The first test limits the dialog to a folder cone and checks
 * which folders are greyed and where New Folder is enabled. The second checks that a planned name
 * matching a known one in any case is refused and that a new name is accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Xunit;
using WsFolder = Autodesk.Connectivity.WebServices.Folder;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The select-folder dialog: its tree, the folder cone and planned (future) folders.</summary>
    public class SelectVaultFolderDialogTests
    {
        /// <summary>A folder tree held in memory: each folder's subfolders by name.</summary>
        private sealed class FolderTree : IVaultTreeModel, IVaultTreeNodeRelationshipReporter
        {
            /// <summary>
            /// Subfolders are keyed by the parent's entity name, not its path, so two folders with
            /// the same name would share children.
            /// </summary>
            public readonly Dictionary<string, Folder[]> Children = new Dictionary<string, Folder[]>();
            /// <summary>
            /// The top-level folders, returned for a null parent.
            /// </summary>
            public Folder[] Roots;
#pragma warning disable 67
            public event EventHandler RootContentLoading, RootContentLoaded, BeginUpdates, EndUpdates;
            public event EventHandler<TreeRelationshipEventArgs> NodesAdded;
            public event EventHandler<EntitiesEventArgs> EntitiesUpdated, EntitiesRemoved;
            public event EventHandler<TreeNodeEntityReplacementEventArgs> NodesEntityReplaced;
#pragma warning restore 67
            public bool? CanExpand(IVaultTreeNodeData nodeData) { return null; }

            /// <summary>
            /// Returns an already completed task holding this object, ignoring depth and
            /// cancellation; the tree then asks for the children through GetChildren.
            /// </summary>
            public Task<IVaultTreeNodeRelationshipReporter> GetChildrenAsync(IVaultTreeNodeData parent, int depth, CancellationToken ct)
            {
                return Task.FromResult<IVaultTreeNodeRelationshipReporter>(this);
            }

            /// <summary>
            /// A null parent yields the roots and a parent with no entry yields no children; each
            /// folder is wrapped as node data that keeps its parent.
            /// </summary>
            public IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData parent)
            {
                Folder[] folders = parent == null ? Roots
                    : Children.TryGetValue(parent.Entity.EntityName, out var c) ? c : new Folder[0];
                return folders.Select(f => new VaultEntityTreeNodeData(f, parent)).ToList();
            }
        }

        /// <summary>
        /// One connection built with a null first argument, shared by every folder made here.
        /// </summary>
        private static readonly Connection Conn = new Connection(null, "Vault", 1, "designer", "server", AuthenticationFlags.Standard);

        private static Folder NewFolder(long id, string path)
        {
            // The name is the last segment of the path, so "$/Designs/Parts" is named "Parts" and
            // "$" stays "$".
            return new Folder(Conn, new WsFolder { Id = id, FullName = path, Name = path.Split('/').Last() });
        }

        [Fact]
        public void FolderCone_GreysFoldersOutsideItAndAllowsNewFoldersOnlyInside()
        {
            Folder root = NewFolder(1, "$"), designs = NewFolder(2, "$/Designs"), archive = NewFolder(5, "$/Archive"),
                parts = NewFolder(3, "$/Designs/Parts");
            var folders = new FolderTree { Roots = new[] { root } };
            // Archive is listed before Designs under the root; the children of Designs are found
            // under the key "Designs".
            folders.Children["$"] = new[] { archive, designs };
            folders.Children["Designs"] = new[] { parts };
            var settings = new SelectVaultFolderSettings(Conn) { FolderCone = "$/Designs" };
            using (var dialog = new SelectVaultFolderDialog(settings))
            {
                var tree = (VaultTreeControl)dialog.Controls.Find("vaultTreeControl1", true)[0];
                var newFolder = dialog.Controls.Find("btnNewFolder", true)[0];
                // Expanding one level and starting at $/Designs/Parts makes Parts the focused
                // folder, inside the cone, so New Folder is enabled.
                tree.OptionsBehavior.InitialLevelsToExpand = 1;
                tree.OptionsBehavior.InitialSelectedPath = "$/Designs/Parts";
                tree.SetDataSource(new VaultTreeControl.Configuration(Conn, "SelectVaultFolder", new PropertyDefinitionDictionary()), folders);

                Assert.Same(parts, tree.FocusedEntity);
                Assert.True(newFolder.Enabled);
                // the root's children were loaded by expanding one level; the folder outside the cone is greyed
                Assert.Equal(new[] { archive, designs }, tree.GetKnownChildren(tree.GetKnownChildren(null).Single()).Select(n => n.Entity));
                // The first tree node is the root; its Archive child lies outside $/Designs and
                // gets the read-only background color.
                var archiveNode = ((TreeView)tree.Controls[0]).Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Archive");
                Assert.Equal(Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.ThemeState.ReadOnlyGridBackgroundColor, archiveNode.BackColor);

                // The lower-case path still finds Archive, and with focus outside the cone New
                // Folder is disabled.
                tree.SelectPath("$/archive");
                Assert.Same(archive, tree.FocusedEntity);
                Assert.False(newFolder.Enabled);
            }
        }

        [Fact]
        public void PlannedFolder_IsNamedWithoutTheServerAndRefusesAKnownName()
        {
            var parent = NewFolder(2, "$/Designs");
            var settings = new CreateVaultFolderSettings(Conn, parent);
            // The planned-folder view model checks the entered name against the known name "Parts"
            // instead of asking the server.
            settings.OptionsExtensibility.ViewModel = new SelectVaultFolderDialog.CreateFutureFolderViewModel(settings, new[] { "Parts" });
            settings.InitialFolderName = "parts";
            using (var dialog = new CreateFolderDialog(settings))
            {
                dialog.Show();
                var ok = (Button)dialog.Controls.Find("m_okButton", true)[0];
                var name = dialog.Controls.Find("m_nameTextEdit", true)[0];
                var error = dialog.Controls.Find("m_errorLabel", true)[0];

                // The initial name "parts" differs from "Parts" only in case and is refused; the
                // message quotes the entered name, and no folder is created.
                ok.PerformClick();
                Assert.Equal(string.Format(Resource.FolderExistsErrorMessage, "parts"), error.Text);
                Assert.Null(dialog.NewFolder);

                // A name not in the known list is accepted, and the dialog ends with OK and a new
                // folder of that name.
                name.Text = "Bolts";
                ok.PerformClick();
                Assert.Equal("Bolts", dialog.NewFolder.EntityName);
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
            }
        }
    }
}
