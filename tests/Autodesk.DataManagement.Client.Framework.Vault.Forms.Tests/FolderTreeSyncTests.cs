/*
 * Checks that navigating the file-side browse model moves a folder tree control's focus to the
 * navigated parent. An in-memory FolderTree serves as both the tree model and its relationship
 * reporter: GetChildrenAsync hands back the model itself, and GetChildren looks up subfolders by
 * name, returning the roots for a null parent. The tree is bound to that model and a
 * FileFolderModelSynchronization links tree and browse model. One DrillDown into $/Designs is then
 * expected to focus exactly one Designs node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Xunit;
using WsFolder = Autodesk.Connectivity.WebServices.Folder;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The folder tree beside the file view: the tree follows where the file view goes.</summary>
    public class FolderTreeSyncTests
    {
        /// <summary>A folder tree held in memory: each folder's subfolders by name.</summary>
        private sealed class FolderTree : IVaultTreeModel, IVaultTreeNodeRelationshipReporter
        {
            /// <summary>
            /// Keyed by the value GetChildren reads from the parent's EntityName; the entries are
            /// keyed by the last path segment, such as "Designs" for "$/Designs".
            /// </summary>
            public readonly Dictionary<string, Folder[]> Children = new Dictionary<string, Folder[]>();
            public Folder[] Roots;
#pragma warning disable 67
            /// <summary>
            /// These events are declared only to satisfy the interfaces and are never raised, which
            /// is why warning 67 is suppressed around them.
            /// </summary>
            public event EventHandler RootContentLoading, RootContentLoaded, BeginUpdates, EndUpdates;
            public event EventHandler<TreeRelationshipEventArgs> NodesAdded;
            public event EventHandler<EntitiesEventArgs> EntitiesUpdated, EntitiesRemoved;
            public event EventHandler<TreeNodeEntityReplacementEventArgs> NodesEntityReplaced;
#pragma warning restore 67
            public bool? CanExpand(IVaultTreeNodeData nodeData) { return null; }

            public Task<IVaultTreeNodeRelationshipReporter> GetChildrenAsync(IVaultTreeNodeData parent, int depth, CancellationToken ct)
            {
                // The model is its own reporter, so the tree reads children through GetChildren
                // below, whatever depth or token is passed.
                return Task.FromResult<IVaultTreeNodeRelationshipReporter>(this);
            }

            public IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData parent)
            {
                // A null parent means the top level, so Roots is returned; a folder with no entry
                // gets an empty array rather than null.
                Folder[] folders = parent == null ? Roots
                    : Children.TryGetValue(parent.Entity.EntityName, out var c) ? c : new Folder[0];
                // Each folder is wrapped together with its parent's node data, and ToList builds a
                // new list on every call.
                return folders.Select(f => new VaultEntityTreeNodeData(f, parent)).ToList();
            }
        }

        private static Folder NewFolder(long id, string path)
        {
            // Only id, full path and name are filled in; the name is the last segment, for example
            // "Parts" for "$/Designs/Parts".
            return new Folder(null, new WsFolder { Id = id, FullName = path, Name = path.Split('/').Last() });
        }

        [Fact]
        public void FileViewNavigation_FocusesTheFolderInTheTree()
        {
            Folder designs = NewFolder(2, "$/Designs"), archive = NewFolder(5, "$/Archive"), parts = NewFolder(3, "$/Designs/Parts");
            var folders = new FolderTree { Roots = new[] { archive, designs } };
            folders.Children["Designs"] = new[] { parts };
            var browse = new BrowseVaultNavigationModel(null, true, true);
            using (var form = new Form())
            {
                var tree = new VaultTreeControl();
                form.Controls.Add(tree);
                form.Show();
                tree.SetDataSource(folders);
                // The synchronization object is not kept; constructing it is enough to link the
                // tree to the browse model here.
                new FileFolderModelSynchronization(tree, browse, null);

                browse.Navigate(designs, new IEntity[] { parts }, NavigationContext.DrillDown);

                Assert.Same(designs, tree.FocusedEntity);
                // Exactly one node must exist for Designs after the focus has moved to it.
                Assert.Single(tree.GetEntityNodes(designs));
            }
        }
    }
}
