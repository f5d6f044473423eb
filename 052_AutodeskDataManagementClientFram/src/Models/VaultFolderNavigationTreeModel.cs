/*
 * Builds a folder tree for a Vault connection. GetChildrenAsync walks folders level by level on a
 * background task, gathering each folder's child folders (and, if enabled, folders linked into it)
 * into maps keyed by link-free clones. It then returns a reporter that turns those maps into tree
 * node data on demand and registers every node it creates in the shared relationship manager.
 * AddChild uses that manager to place a new entity under every node that shows its parent. Apart
 * from NodesAdded, the events have empty accessors, so handlers attached to them are never stored
 * or raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Internal;
using System.Threading.Tasks;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;
using System.Threading;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
	internal class VaultFolderNavigationTreeModel : IVaultTreeModel
	{
		/// <summary>
		/// Shared with every reporter this model returns; maps each entity to all node data showing
		/// it, so AddChild can reach every place a folder appears.
		/// </summary>
		private readonly LinkIndependentEntityRelationshipManager<IVaultTreeNodeData> m_treeNodeManager = new LinkIndependentEntityRelationshipManager<IVaultTreeNodeData>();

		/// <summary>
		/// Stays null until the constructor gets a non-empty rootFolders, or until the first
		/// GetChildrenAsync call with a null parent fills it with the vault root folder.
		/// </summary>
		private IVaultTreeNodeData[] m_treeNodeDataRootNodes;

		/// <summary>
		/// When true, GetChildrenAsync also asks the link manager for folder links at each level.
		/// </summary>
		private bool m_includeLinks;

		public Connection VaultConnection
		{
			get; private set;
		}

		/// <summary>
		/// The empty add and remove discard any handler, so subscribing here has no effect.
		/// </summary>
		public event EventHandler RootContentLoaded
		{
			add
			{
			}
			remove
			{
			}
		}
		public event EventHandler RootContentLoading
		{
			add
			{
			}
			remove
			{
			}
		}
        /// <summary>
        /// The only event this model raises; AddChild does nothing at all while no handler is
        /// attached.
        /// </summary>
        public event EventHandler<TreeRelationshipEventArgs> NodesAdded;
		public event EventHandler<EntitiesEventArgs> EntitiesRemoved
		{
			add
			{
			}
			remove
			{
			}
		}
		public event EventHandler<EntitiesEventArgs> EntitiesUpdated
		{
			add
			{
			}
			remove
			{
			}
		}
		public event EventHandler<TreeNodeEntityReplacementEventArgs> NodesEntityReplaced
		{
			add
			{
			}
			remove
			{
			}
		}
		public event EventHandler BeginUpdates
		{
			add
			{
			}
			remove
			{
			}
		}
		public event EventHandler EndUpdates
		{
			add
			{
			}
			remove
			{
			}
		}

        /// <summary>
        /// Optional hook handed to each new reporter; it gets the parent node and its gathered
        /// children and returns the entities to show, so it can filter or add entries.
        /// </summary>
        internal Func<IVaultTreeNodeData, IEnumerable<IEntity>, IEnumerable<IEntity>> ModifyChildrenFunc { get; set; }

		/// <summary>
		/// A null or empty rootFolders leaves the roots unset, so the first root load falls back to
		/// the vault root folder.
		/// </summary>
		public VaultFolderNavigationTreeModel(Connection vltConn, bool showLinkedFolders = true, IEnumerable<Folder> rootFolders = null)
		{
			this.m_includeLinks = showLinkedFolders;
			this.VaultConnection = vltConn;
			if (rootFolders != null && rootFolders.Any<Folder>())
			{
				List<IVaultTreeNodeData> source = new List<IVaultTreeNodeData>();
				foreach (Folder current in rootFolders)
				{
					VaultEntityTreeNodeData vaultEntityTreeNodeData = new VaultEntityTreeNodeData(current, null);
					source.Add(vaultEntityTreeNodeData);
				}
				this.m_treeNodeDataRootNodes = source.ToArray<IVaultTreeNodeData>();
			}
		}

		/// <summary>
		/// A parent without a parent node is a root and gets one new child node. Any other parent
		/// entity may be shown in several places, so one node is created under each registered node
		/// for it. All new pairs go out in a single NodesAdded call.
		/// </summary>
		public void AddChild(IVaultTreeNodeData parent, IEntity child)
		{
			if (this.NodesAdded == null)
			{
				return;
			}
			TreeRelationshipEventArgs treeRelationshipEventArgs = new TreeRelationshipEventArgs();
			if (parent.ParentNodeData == null)
			{
				VaultEntityTreeNodeData vaultEntityTreeNodeData = new VaultEntityTreeNodeData(child, parent);
				this.m_treeNodeManager.Add(child, vaultEntityTreeNodeData);
				treeRelationshipEventArgs.AddRelationship(parent, vaultEntityTreeNodeData);
			}
			else
			{
				foreach (IVaultTreeNodeData current in this.m_treeNodeManager.GetRelatedObjects(parent.Entity))
				{
					VaultEntityTreeNodeData vaultEntityTreeNodeData2 = new VaultEntityTreeNodeData(child, current);
					this.m_treeNodeManager.Add(child, vaultEntityTreeNodeData2);
					treeRelationshipEventArgs.AddRelationship(current, vaultEntityTreeNodeData2);
				}
			}
			this.NodesAdded(this, treeRelationshipEventArgs);
		}

		public void AddFolder(IVaultTreeNodeData parent, Folder childFolder)
		{
			this.AddChild(parent, childFolder);
		}

		/// <summary>
		/// Returns null for every node.
		/// </summary>
		public Nullable<bool> CanExpand(IVaultTreeNodeData nodeData)
		{
			return default(Nullable<bool>);
		}

		/// <summary>
		/// The returned task runs on the default scheduler and takes ct, so it can be cancelled
		/// before or during the walk. Map keys and visited entries are clones with LinkInfo
		/// cleared, which matches the reporter's lookups, which clear LinkInfo the same way.
		/// </summary>
		public Task<IVaultTreeNodeRelationshipReporter> GetChildrenAsync(IVaultTreeNodeData parent, int depth, CancellationToken ct)
		{
			return Task.Factory.StartNew<IVaultTreeNodeRelationshipReporter>(delegate()
			{
				Dictionary<Folder, List<Folder>> childFoldersMap = new Dictionary<Folder, List<Folder>>();
				Dictionary<Folder, List<Folder>> linkedFoldersMap = new Dictionary<Folder, List<Folder>>();
				HashSet<Folder> visited = new HashSet<Folder>();
				List<Folder> currentLevel = new List<Folder>();
				if (parent == null)
				{
					if (this.m_treeNodeDataRootNodes == null)
					{
						this.m_treeNodeDataRootNodes = new VaultEntityTreeNodeData[]
						{
							new VaultEntityTreeNodeData(this.VaultConnection.FolderManager.RootFolder, null)
						};
					}
					IVaultTreeNodeData[] treeNodeDataRootNodes = this.m_treeNodeDataRootNodes;
					for (int i = 0; i < treeNodeDataRootNodes.Length; i++)
					{
						IVaultTreeNodeData iVaultTreeNodeData = treeNodeDataRootNodes[i];
						IEntity entity = ((VaultEntityTreeNodeData)iVaultTreeNodeData).Entity;
						if (entity is Folder)
						{
							Folder folder = entity as Folder;
							currentLevel.Add(folder);
							visited.Add(VaultFolderNavigationTreeModel.getLinklessClone(folder));
						}
					}
				}
				else
				{
					IEntity entity2 = parent.Entity;
					if (entity2 is Folder)
					{
						Folder folder2 = entity2 as Folder;
						currentLevel.Add(folder2);
						visited.Add(VaultFolderNavigationTreeModel.getLinklessClone(folder2));
					}
				}
				// A negative depth means no limit; the loop then ends only when a level yields no
				// unvisited folders.
				if (depth < 0)
				{
					depth = 2147483647;
				}
				// Each pass fetches one level for every folder in currentLevel. With depth 2, the
				// requested folder's children and grandchildren are loaded.
				for (int j = 0; j < depth; j++)
				{
					// Cancellation is checked once per level, before that level's server calls.
					ct.ThrowIfCancellationRequested();
					if (currentLevel.Count == 0)
					{
						break;
					}
					List<Folder> nextLevel = new List<Folder>();
					// One batched call fetches the children of the whole level. The visited set
					// keeps a folder reached twice from being expanded again, which also ends the
					// walk when links form a cycle.
					foreach (KeyValuePair<Folder, IEnumerable<Folder>> current in this.VaultConnection.FolderManager.GetChildFolders(currentLevel, false, false))
					{
						Folder linklessClone = VaultFolderNavigationTreeModel.getLinklessClone(current.Key);
						foreach (Folder current2 in current.Value)
						{
							childFoldersMap.Add(linklessClone, current2);
							Folder linklessClone2 = VaultFolderNavigationTreeModel.getLinklessClone(current2);
							if (!visited.Contains(linklessClone2))
							{
								nextLevel.Add(linklessClone2);
								visited.Add(linklessClone2);
							}
						}
					}
					if (this.m_includeLinks)
					{
						foreach (IEntity current3 in this.VaultConnection.LinkManager.GetLinkedChildren(currentLevel, new string[]
						{
							"FLDR"
						}))
						{
							Folder folder3 = current3 as Folder;
							if (folder3 != null)
							{
								// A linked folder is filed under a clone of the folder its link
								// sits in, while the entry and next level keep the folder with its
								// LinkInfo.
								linkedFoldersMap.Add(VaultFolderNavigationTreeModel.getLinklessClone(folder3.LinkInfo.Parent as Folder), folder3);
								Folder linklessClone3 = VaultFolderNavigationTreeModel.getLinklessClone(folder3);
								if (!visited.Contains(linklessClone3))
								{
									nextLevel.Add(folder3);
									visited.Add(linklessClone3);
								}
							}
						}
					}
					currentLevel = nextLevel;
				}
				// A final check so a cancellation during the last level's fetch yields no
				// reporter.
				ct.ThrowIfCancellationRequested();
				return new VaultFolderNavigationTreeModel.VaultFolderNavigationTreeNodeRelationshipReporter(this.m_treeNodeManager, this.m_treeNodeDataRootNodes, childFoldersMap, linkedFoldersMap, this.ModifyChildrenFunc);
			}, ct, TaskCreationOptions.None, TaskScheduler.Default);
		}

		/// <summary>
		/// Returns null for null input, or when Clone does not yield a Folder. LinkInfo is cleared
		/// on the object Clone returns, not on src.
		/// </summary>
		private static Folder getLinklessClone(Folder src)
		{
			Folder result;
			if (src == null)
			{
				result = src;
			}
			else
			{
				Folder folder = ((ICloneable)src).Clone() as Folder;
				if (folder != null)
				{
					folder.LinkInfo = null;
				}
				result = folder;
			}
			return result;
		}

		/// <summary>
		/// Holds the maps from one GetChildrenAsync run and builds child nodes from them when
		/// asked.
		/// </summary>
		private class VaultFolderNavigationTreeNodeRelationshipReporter : IVaultTreeNodeRelationshipReporter
		{
			private Dictionary<Folder, List<Folder>> m_folderToChildFoldersMap;

			private Dictionary<Folder, List<Folder>> m_folderToLinkedFoldersMap;

			private LinkIndependentEntityRelationshipManager<IVaultTreeNodeData> m_treeNodeManager;

			private IVaultTreeNodeData[] m_rootNodes;

			private Func<IVaultTreeNodeData, IEnumerable<IEntity>, IEnumerable<IEntity>> m_ModifyChildrenFunc;

			public VaultFolderNavigationTreeNodeRelationshipReporter(LinkIndependentEntityRelationshipManager<IVaultTreeNodeData> treeNodeManager, IVaultTreeNodeData[] rootNodes, Dictionary<Folder, List<Folder>> folderToChildFoldersMap, Dictionary<Folder, List<Folder>> folderToLinkedFoldersMap, Func<IVaultTreeNodeData, IEnumerable<IEntity>, IEnumerable<IEntity>> modifyChildrenFunc)
			{
				this.m_treeNodeManager = treeNodeManager;
				this.m_folderToChildFoldersMap = folderToChildFoldersMap;
				this.m_folderToLinkedFoldersMap = folderToLinkedFoldersMap;
				this.m_rootNodes = rootNodes;
				this.m_ModifyChildrenFunc = modifyChildrenFunc;
			}

			/// <summary>
			/// A null parent gets a new list of the root nodes. For other parents, direct children
			/// come first, then linked ones, then the hook runs. Entities whose EntityIterationId
			/// belongs to the parent or any ancestor are dropped. For example, if B under A links
			/// back to A, A is not shown under B. A non-folder parent finds nothing in the maps,
			/// but the hook can still supply children.
			/// </summary>
			public IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData parent)
			{
				IEnumerable<IVaultTreeNodeData> result;
				if (parent == null)
				{
					result = new List<IVaultTreeNodeData>(this.m_rootNodes);
				}
				else
				{
					List<IVaultTreeNodeData> list = new List<IVaultTreeNodeData>();
					Folder folder = parent.Entity as Folder;
					Folder linklessClone = VaultFolderNavigationTreeModel.getLinklessClone(folder);
					HashSet<long> folderIdsFromParentToRoot = new HashSet<long>();
					VaultEntityTreeNodeData vaultEntityTreeNodeData = parent as VaultEntityTreeNodeData;
					while (vaultEntityTreeNodeData != null)
					{
						folderIdsFromParentToRoot.Add(vaultEntityTreeNodeData.Entity.EntityIterationId);
						vaultEntityTreeNodeData = (vaultEntityTreeNodeData.ParentNodeData as VaultEntityTreeNodeData);
					}
					List<IEntity> children = new List<IEntity>();
					IEnumerable<IEntity> source;
					if (folder != null)
					{
						List<Folder> collection = null;
						if (this.m_folderToChildFoldersMap.TryGetValue(linklessClone, out collection))
						{
							children.AddRange(collection);
						}
						List<Folder> collection2 = null;
						if (this.m_folderToLinkedFoldersMap.TryGetValue(linklessClone, out collection2))
						{
							children.AddRange(collection2);
						}
					}
					source = children;
					if (this.m_ModifyChildrenFunc != null)
					{
						source = this.m_ModifyChildrenFunc(parent, source);
					}
					if (source.Any<IEntity>())
					{
						// ToArray makes the nodes added to the list the same instances registered
						// in the manager; a lazy query would build new nodes on each pass.
						IEnumerable<VaultEntityTreeNodeData> enumerable = (from c in (from e in source
						where !folderIdsFromParentToRoot.Contains(e.EntityIterationId)
						select e)
						select new VaultEntityTreeNodeData(c, parent)).ToArray<VaultEntityTreeNodeData>();
						list.AddRange(enumerable);
						foreach (VaultEntityTreeNodeData current in enumerable)
						{
							this.m_treeNodeManager.Add(current.Entity, current);
						}
					}
					result = list;
				}
				return result;
			}
		}
	}
}
