/*
 * Shows a set of file iterations as a tree in which each file sits under its parent folder and
 * every folder is linked up to the root path "$". LoadFiles builds a complete LoadData snapshot on
 * the caller's thread, including a batched folder lookup against the server. It then swaps that
 * snapshot into m_loadData on the event scheduler and raises RootContentLoaded. SetContentLoading
 * swaps in the shared empty snapshot and raises RootContentLoading. GetChildren, CanExpand and the
 * other readers only consult whichever snapshot is current, so a load replaces the whole tree at
 * once rather than changing it node by node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using static Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.TreeModelUtilities;
using Autodesk.DataManagement.Client.Framework.Vault.Internal.ExtensionMethods;
using vault = Autodesk.Connectivity.WebServices;

using Autodesk.DataManagement.Client.Framework.Internal;
using Autodesk.DataManagement.Client.Framework.Internal.ExtensionMethods;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
	internal abstract class VaultFilesInFolderViewTreeModel : Interfaces.IVaultTreeModel, Interfaces.IVaultTreeNodeRelationshipReporter
	{
		/// <summary>
		/// Root folder path; any folder path that does not start with it is grouped under one
		/// inaccessible header node.
		/// </summary>
		private const string c_rootFolderPath = "$";

		/// <summary>
		/// Shared empty snapshot used before any load and after SetContentLoading; its
		/// parameterless constructor fills nothing, so every lookup on it finds nothing.
		/// </summary>
		private static readonly LoadData s_EmptyLoadData = new LoadData();

		private readonly Connection m_conn;
		private readonly PropertyDefinition m_entityIconPropDef;

		/// <summary>
		/// Replaced as a whole reference and never edited afterwards, so readers see either the old
		/// tree or the new one.
		/// </summary>
		private LoadData m_loadData = s_EmptyLoadData;


		public VaultFilesInFolderViewTreeModel(Connection conn)
		{
			m_conn = conn;

			m_entityIconPropDef = m_conn.PropertyManager.GetPropertyDefinitionBySystemName("EntityIcon");
		}


		public event EventHandler RootContentLoading;
		public event EventHandler RootContentLoaded;

		/// <summary>
		/// This and the following events have empty accessors, so subscriptions are discarded and
		/// these events never reach a handler.
		/// </summary>
		public event EventHandler<TreeRelationshipEventArgs> NodesAdded
		{
			add { }
			remove { }
		}

		public event EventHandler<EntitiesEventArgs> EntitiesRemoved
		{
			add { }
			remove { }
		}

		public event EventHandler<EntitiesEventArgs> EntitiesUpdated
		{
			add { }
			remove { }
		}

		public event EventHandler<TreeNodeEntityReplacementEventArgs> NodesEntityReplaced
		{
			add { } 
			remove { }
		}

		public event EventHandler BeginUpdates
		{
			add { }
			remove { }
		}

		public event EventHandler EndUpdates
		{
			add { }
			remove { }
		}


		/// <summary>
		/// With no scheduler the reset and the RootContentLoading event run synchronously; with one
		/// they are queued and the caller does not wait for them.
		/// </summary>
		public void SetContentLoading()
		{
			TaskScheduler taskScheduler = GetEventTaskScheduler();
			if (taskScheduler != null)
				Task.Factory.StartNew(ContentLoading_OnEventTaskScheduler, CancellationToken.None, TaskCreationOptions.None, taskScheduler);
			else
				ContentLoading_OnEventTaskScheduler();
		}

		public Task LoadFiles(IEnumerable<FileIteration> files, CancellationToken cancellationToken)
		{
			// Built before scheduling, so the folder loading and web-service lookup run on the
			// calling thread and only the swap runs on the event scheduler.
			LoadData loadData = new LoadData(m_conn, files);

			TaskScheduler taskScheduler = GetEventTaskScheduler();
			if (taskScheduler != null)
				return Task.Factory.StartNew(() => LoadFiles_OnEventTaskScheduler(loadData, cancellationToken), cancellationToken, TaskCreationOptions.None, taskScheduler);
			else
			{
				LoadFiles_OnEventTaskScheduler(loadData, cancellationToken);
				return TaskUtil.CompletedTask;
			}
		}

        IEnumerable<IVaultTreeNodeData> IVaultTreeNodeRelationshipReporter.GetChildren(IVaultTreeNodeData parent)
        {
            return GetChildren(parent);
        }

        /// <summary>
        /// The whole tree is already in memory after LoadFiles, so depth is ignored and the model
        /// itself is returned as the reporter.
        /// </summary>
        public Task<IVaultTreeNodeRelationshipReporter> GetChildrenAsync(IVaultTreeNodeData parent, int depth, CancellationToken ct)
        {
            return TaskUtil.CompletedTaskWithResult(this as IVaultTreeNodeRelationshipReporter);
        }

        /// <summary>
        /// Never returns null: non-containers give false, and a container gives true only if it has
        /// recorded contents in the current snapshot.
        /// </summary>
        public System.Nullable<bool> CanExpand(IVaultTreeNodeData node)
        {
            IContainerNodeData containerNodeData = node as IContainerNodeData;
            if (containerNodeData == null)
                return false;

            return m_loadData.ContainerContents.ContainsKey(containerNodeData);
        }

		protected IEnumerable<IVaultTreeNodeData> GetChildren(IVaultTreeNodeData parent)
		{
			// A null parent means the top level: the "$" folder node if it was loaded, then the
			// inaccessible header if any file's folder lay outside "$".
			if (parent == null)
			{
				var nodeDatas = new List<IVaultTreeNodeData>();

				FolderTreeNodeData rootNodeData;
				if (m_loadData.PathToFolderMap.TryGetValue(c_rootFolderPath, out rootNodeData))
					nodeDatas.Add(rootNodeData);

				InaccessibleHeaderNodeData inaccessibleRootHeaderNodeData = m_loadData.InaccessibleRootHeaderNodeData;
				if (inaccessibleRootHeaderNodeData != null)
					nodeDatas.Add(inaccessibleRootHeaderNodeData);

				return nodeDatas;
			}

			IContainerNodeData containerNodeData = parent as IContainerNodeData;
			if (containerNodeData == null)
				return Enumerable.Empty<IVaultTreeNodeData>();

			HashSet<IVaultTreeNodeData> containerContents;
			if (!m_loadData.ContainerContents.TryGetValue(containerNodeData, out containerContents))
				return Enumerable.Empty<IVaultTreeNodeData>();

			return containerContents;
		}

		/// <summary>
		/// Lazy and breadth-first per level: if root R has children A and B and A has a1,
		/// enumeration yields A, B, then a1. GetChildren is called again each time the result is
		/// enumerated.
		/// </summary>
		protected IEnumerable<IVaultTreeNodeData> GetChildrenRecursively(IVaultTreeNodeData nodeData)
		{
			IEnumerable<IVaultTreeNodeData> children = GetChildren(nodeData);
			IEnumerable<IVaultTreeNodeData> descendents = children.SelectMany(n => GetChildrenRecursively(n));
			return children.Concat(descendents);
		}

		protected IVaultTreeNodeData GetNodeDataForContainer(IEntity entity)
		{
			return GetNodeDataForContainer_(entity);
		}

		/// <summary>
		/// Looks first in the folder map, then checks the shared inaccessible header; any other
		/// entity throws InvalidOperationException.
		/// </summary>
		private IContainerNodeData GetNodeDataForContainer_(IEntity entity)
		{
			var folderToNodeData = m_loadData.FolderToNodeData;
			if (folderToNodeData.ContainsKey(entity))
				return folderToNodeData[entity];

			InaccessibleHeaderNodeData inaccessibleRootHeaderNodeData = m_loadData.InaccessibleRootHeaderNodeData;
			if (inaccessibleRootHeaderNodeData.Entity == entity)
				return inaccessibleRootHeaderNodeData;

			throw new InvalidOperationException("Unknown container");
		}

		/// <summary>
		/// Returning null makes every load and reset run inline; a derived class can return a
		/// scheduler so that the events are raised on its thread.
		/// </summary>
		protected virtual TaskScheduler GetEventTaskScheduler()
		{
			return null;
		}

		/// <summary>
		/// Yields the nearest parent first and walks up to the root; the starting node itself is
		/// not included.
		/// </summary>
		protected IEnumerable<IVaultTreeNodeData> GetParentNodesRecursively(IVaultTreeNodeData nodeData)
		{
			for (IVaultTreeNodeData currentNodeData = nodeData.ParentNodeData; currentNodeData != null; currentNodeData = currentNodeData.ParentNodeData)
				yield return currentNodeData;
		}

		private void LoadFiles_OnEventTaskScheduler(LoadData loadData, CancellationToken cancellationToken)
		{
			// Checked only before the swap, so a cancelled load is dropped and the previous
			// snapshot stays in place.
			cancellationToken.ThrowIfCancellationRequested();

			m_loadData = loadData;

			var handler = this.RootContentLoaded;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		private void ContentLoading_OnEventTaskScheduler()
		{
			m_loadData = s_EmptyLoadData;

			var handler = this.RootContentLoading;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}


		private class LoadData
		{
			private readonly Dictionary<string, FolderTreeNodeData> m_pathToFolderMap = new Dictionary<string, FolderTreeNodeData>();
			private readonly Dictionary<IEntity, FolderTreeNodeData> m_folderToNodeData = new Dictionary<IEntity, FolderTreeNodeData>();
			private readonly Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>> m_containerContents = new Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>>();

			private InaccessibleHeaderNodeData m_inaccessibleHeaderNodeData;


			public LoadData()
			{ }

			public LoadData(Connection conn, IEnumerable<FileIteration> files)
			{
				// Loaded in bulk first, so that each file's Parent folder is available in the loop
				// below.
				conn.FileManager.LoadParentFolders(files);

				// Case-insensitive, so two spellings of the same path that differ only in case are
				// sent to the server once.
				var paths = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
				var containers = new HashSet<IContainerNodeData>();
				foreach (FileIteration file in files)
				{
					Folder folder = file.Parent;

					string folderPath = folder.FullName;
					// The node is created for the file's own folder here; its ancestors get their
					// nodes from the path lookup below.
					IContainerNodeData containerNode = GetOrCreateContainerNodeData(folder, folderPath);
					containers.Add(containerNode);

					FileTreeNodeData fileNode = new FileTreeNodeData(file, containerNode);
					addContainerContent(containerNode, fileNode);

					// Every ancestor path is collected, so that a single GetFoldersByPaths call
					// can resolve all of them.
					foreach (string p in containerNode.GetPathsToRoot())
						paths.Add(p);
				}

				if (paths.Count != 0)
				{
					var orderedPaths = paths.ToArray();

					// The results are matched to the request by index, which assumes the server
					// returns folders in the order of orderedPaths.
					vault.Folder[] foundFolders = conn.GetWebServiceManagerOrThrow().DocumentService.GetFoldersByPaths(orderedPaths);
					// If the counts differ the index pairing cannot be trusted, so no ancestor
					// nodes are created from this response.
					if (orderedPaths.Length == foundFolders.Length)
					{
						for (int i = 0; i < foundFolders.Length; i++)
						{
							string path = orderedPaths[i];

							Folder folder = new Folder(conn, foundFolders[i]);
							GetOrCreateContainerNodeData(folder, path);
						}
					}
				}

				// now connect everything together
				foreach (IContainerNodeData containerNode in containers)
				{
					// Walks from the folder up the ordered ancestor paths, adding each child to
					// its parent's contents and setting its parent link.
					var orderedPaths = containerNode.GetPathsToRoot();

					IContainerNodeData child = containerNode;
					foreach (string path in orderedPaths)
					{
						FolderTreeNodeData parent = m_pathToFolderMap[path];

						addContainerContent(parent, child);
						child.SetParentNodeData(parent);
						child = parent;
					}
				}
			}


			public Dictionary<IContainerNodeData, HashSet<IVaultTreeNodeData>> ContainerContents
			{
				get { return m_containerContents; }
			}

			public Dictionary<IEntity, FolderTreeNodeData> FolderToNodeData
			{
				get { return m_folderToNodeData; }
			}

			public InaccessibleHeaderNodeData InaccessibleRootHeaderNodeData
			{
				get { return m_inaccessibleHeaderNodeData; }
			}

			public Dictionary<string, FolderTreeNodeData> PathToFolderMap
			{
				get { return m_pathToFolderMap; }
			}


			private IContainerNodeData GetOrCreateContainerNodeData(Folder folder, string path)
			{
				// Paths outside "$" all collapse into one lazily created header node and never
				// enter the path or folder maps.
				if (!path.StartsWith(c_rootFolderPath))
				{
					if (m_inaccessibleHeaderNodeData == null)
						m_inaccessibleHeaderNodeData = new InaccessibleHeaderNodeData();
					return m_inaccessibleHeaderNodeData;
				}

				// Keyed by folder entity, so a folder already reached through another file, or
				// through the path lookup, keeps its existing node.
				if (!m_folderToNodeData.ContainsKey(folder))
				{
					var n = new FolderTreeNodeData(folder);
					m_folderToNodeData[folder] = n;
					m_pathToFolderMap[path] = n;
				}
				return m_folderToNodeData[folder];
			}

			/// <summary>
			/// Contents are held in a HashSet per container, so adding the same folder node under
			/// its parent more than once leaves a single entry.
			/// </summary>
			private void addContainerContent(IContainerNodeData container, IVaultTreeNodeData content)
			{
				m_containerContents.Add(container, content);
			}
		}

		private class FileTreeNodeData : VaultTreeNodeDataWithParent<FileIteration, IContainerNodeData>
		{
			public FileTreeNodeData(FileIteration file, IContainerNodeData parentNodeData)
				: base(file, parentNodeData)
			{ }
		}
	}
}
