/*
 * Keeps a Vault folder tree control and a file navigation model showing the same location, in both
 * directions. A user selection in the tree makes the file model navigate there. A path loaded by
 * the file model is selected in the tree, which is expanded step by step, adding a missing child
 * node when needed. m_internalChange suppresses the echo of each side's own change, and
 * m_focusChanged and m_dataLoaded let SyncTreeWithFileView act only after the tree has finished
 * loading and its focus has moved. Focus handlers are attached for one call and detach themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
	internal class FileFolderModelSynchronization
	{
		/// <summary>
		/// Set while one side is being driven from the other, so the events this causes are
		/// ignored. Cleared once the tree focuses the target or the file model raises
		/// ContentLoaded.
		/// </summary>
		private bool m_internalChange;

		/// <summary>
		/// Both are reset by BeginLoadData. SyncTreeWithFileView needs both true: a finished load
		/// and a focus change since that load began.
		/// </summary>
		private bool m_focusChanged;

		private bool m_dataLoaded;

		public VaultFolderNavigationTreeModel VaultTreeModel { get; private set; }

		public BrowseVaultNavigationModel VaultFileModel { get; private set; }

		public VaultTreeControl TreeControl { get; private set; }

		public FileFolderModelSynchronization(VaultTreeControl treeControl, BrowseVaultNavigationModel vaultFileModel, VaultFolderNavigationTreeModel vaultTreeModel)
		{
			TreeControl = treeControl;
			VaultFileModel = vaultFileModel;
			VaultTreeModel = vaultTreeModel;
			VaultFileModel.NavigationPathLoaded += VaultFileModel_NavigationPathLoaded;
			TreeControl.SelectedNodesChanged += TreeControl_SelectedNodesChanged;
			TreeControl.BeginLoadData += TreeControl_BeginLoadData;
			TreeControl.EndLoadData += TreeControl_EndLoadData;
		}

		private void VaultFileModel_NavigationPathLoaded(object sender, EventArgs e)
		{
			// Ignores paths this class caused itself, and does nothing while the tree is hidden.
			if (m_internalChange || !TreeControl.Visible)
			{
				return;
			}
			if (VaultFileModel.NavigationPath == null)
			{
				return;
			}
			List<IEntity> entities = VaultFileModel.NavigationPath.ToList();
			// The path must be non-empty here, since First() throws on an empty list. A negative
			// master id on the first entity stops the sync.
			IEntity first = entities.First();
			if (first.EntityMasterId < 0)
			{
				return;
			}
			m_internalChange = true;
			// Attached before SelectPath so that a focus change caused by the selection reaches
			// TreeControl_FocusedNodeChanged, which detaches itself after one call.
			TreeControl.FocusedNodeChanged += TreeControl_FocusedNodeChanged;
			TreeControl.SelectPath(entities);
			// If focus lands on the path's first entity, the change is treated as finished and the
			// flag is cleared.
			if (TreeControl.FocusedEntity != null && TreeControl.FocusedEntity.EntityMasterId == first.EntityMasterId)
			{
				m_internalChange = false;
			}
			// When both conditions already hold, syncs now instead of waiting for the next load or
			// focus event.
			if (m_focusChanged && m_dataLoaded)
			{
				SyncTreeWithFileView();
			}
		}

		private void TreeControl_SelectedNodesChanged(object sender, EventArgs e)
		{
			if (m_internalChange)
			{
				return;
			}
			if (TreeControl.FocusedEntity == null)
			{
				return;
			}
			// The flag stays set until the file model raises ContentLoaded, so
			// NavigationPathLoaded is ignored in the meantime. The handler removes itself and so
			// runs for this one navigation only.
			m_internalChange = true;
			EventHandler eventHandler = null;
			eventHandler = delegate
			{
				m_internalChange = false;
				VaultFileModel.ContentLoaded -= eventHandler;
			};
			VaultFileModel.ContentLoaded += eventHandler;
			VaultFileModel.Navigate(TreeControl.FocusedEntity, NavigationContext.NewContext);
		}

		private void TreeControl_BeginLoadData(object sender, EventArgs e)
		{
			// A new load starts, so earlier focus changes and finished loads no longer count.
			m_focusChanged = false;
			m_dataLoaded = false;
		}

		private void TreeControl_EndLoadData(object sender, EventArgs e)
		{
			m_dataLoaded = true;
			SyncTreeWithFileView();
		}

		private bool TreeControl_FocusedNodeChanged(object sender, EventArgs e)
		{
			m_focusChanged = true;
			TreeControl.FocusedNodeChanged -= TreeControl_FocusedNodeChanged;
			return SyncTreeWithFileView();
		}

		private bool SyncTreeWithFileView()
		{
			// Returns true without acting until the tree has loaded and its focus has moved.
			if (!m_dataLoaded || !m_focusChanged)
			{
				return true;
			}
			if (VaultFileModel.NavigationPath == null)
			{
				return true;
			}
			List<IEntity> entities = VaultFileModel.NavigationPath.ToList();
			IEntity focusedEntity = TreeControl.FocusedEntity;
			if (focusedEntity == null)
			{
				return true;
			}
			IEntity last = entities.Last();
			// The tree already focuses the path's last entity, so the sync is complete: the flag
			// is cleared and false is returned.
			if (focusedEntity.EntityMasterId == last.EntityMasterId)
			{
				m_internalChange = false;
				return false;
			}
			// Selects the path again and rechecks focus. If focus still stops short of the last
			// entity, the loop below adds the next path entity under the focused node.
			TreeControl.SelectPath(entities);
			focusedEntity = TreeControl.FocusedEntity;
			if (m_dataLoaded && m_focusChanged && focusedEntity != null && focusedEntity.EntityMasterId == last.EntityMasterId)
			{
				m_internalChange = false;
				return true;
			}
			if (focusedEntity == null)
			{
				return true;
			}
			// Listens again so the focus change from the next SelectPath continues the walk one
			// level deeper. Example: path [R, A, B] with focus on A: B is at index 2. If no B node
			// sits under A under R, B is added as a child of the focused node and the path is
			// selected again.
			TreeControl.FocusedNodeChanged += TreeControl_FocusedNodeChanged;
			for (int i = 0; i < entities.Count; i++)
			{
				if (entities[i].EntityMasterId == focusedEntity.EntityMasterId)
				{
					int nextIndex = i + 1;
					IEntity entity = entities[nextIndex];
					if (TreeControl.FocusedTreeNode != null && !DoesNavigationNodeExist(entities, nextIndex))
					{
						VaultTreeModel.AddChild(TreeControl.FocusedTreeNode, entity);
					}
					TreeControl.SelectPath(entities);
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Tells whether the tree holds a node for navigationPath[entityIndex] whose ancestors
		/// match the earlier path entries by iteration id. Index 1 only needs some node to exist,
		/// because its parent is the path's first entry.
		/// </summary>
		private bool DoesNavigationNodeExist(List<IEntity> navigationPath, int entityIndex)
		{
			IEntity entity = navigationPath[entityIndex];
			System.Collections.Generic.IEnumerable<Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces.IVaultTreeNodeData> entityNodes = TreeControl.GetEntityNodes(entity);
			if (!entityNodes.Any())
			{
				return false;
			}
			if (entityIndex == 1)
			{
				return true;
			}
			entityIndex--;
			foreach (Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces.IVaultTreeNodeData vaultTreeNodeData in entityNodes)
			{
				if (IsNavigationParentExistRecursively(vaultTreeNodeData.ParentNodeData, navigationPath, entityIndex))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Walks up from node, matching each ancestor's iteration id against the path from
		/// entityIndex down to 0. Returns true only if every entry down to index 0 matches. For
		/// example, with path [R, A, B] and index 1, the node must be A and its parent R.
		/// </summary>
		private bool IsNavigationParentExistRecursively(Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces.IVaultTreeNodeData node, List<IEntity> navigationPath, int entityIndex)
		{
			if (entityIndex < 0)
			{
				return false;
			}
			if (node.Entity.EntityIterationId == navigationPath[entityIndex].EntityIterationId)
			{
				if (entityIndex == 0)
				{
					return true;
				}
				entityIndex--;
				return IsNavigationParentExistRecursively(node.ParentNodeData, navigationPath, entityIndex);
			}
			return false;
		}
	}
}
