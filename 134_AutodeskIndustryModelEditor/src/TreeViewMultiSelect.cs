using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor
{
	/// <summary>Adds multi-selection to a TreeView</summary>
	public class TreeViewMultiSelect
	{
		/// <summary>Class holding TreeNode and its original appearance values</summary>
		internal class TreeNodeSetting
		{
			/// <summary>
			/// Captures the node's colors and image when built, so deselecting can put the node
			/// back as it was.
			/// </summary>
			private TreeNode treeNode;
			public TreeNode TreeNode
			{
				get { return treeNode; }
			}

			private bool selected;
			public bool Selected
			{
				get { return selected; }
				set
				{
					select(value);
				}
			}

			public readonly Color backColor;
			public readonly Color foreColor;
			public readonly int imageIndex;
			public readonly string imageKey;

			public TreeNodeSetting(TreeNode node)
			{
				treeNode = node;
				backColor = node.BackColor;
				foreColor = node.ForeColor;
				imageIndex = node.ImageIndex;
				imageKey = node.ImageKey;
			}

			/// <summary>
			/// Only the colors are changed here; the captured image index and key are not
			/// reapplied.
			/// </summary>
			private void select(bool value)
			{
				if (value)
				{
					TreeNode.ForeColor = SystemColors.HighlightText;
					TreeNode.BackColor = SystemColors.Highlight;

					selected = true;
				}
				else
				{
					TreeNode.ForeColor = foreColor;
					TreeNode.BackColor = backColor;

					selected = false;
				}
			}
		}

		/// <summary>
		/// Holds the same nodes as selectedNodes and must be kept in step with it. The dictionary
		/// answers membership, and the list keeps selection order, whose last entry anchors Shift
		/// ranges and SelectedNode after a removal.
		/// </summary>
		private readonly Dictionary<TreeNode, TreeNodeSetting> treeNodeSettings;
		private readonly TreeView treeView;
		private bool enabled;
		private bool allowDifferentParent;

		private readonly List<TreeNode> selectedNodes;

		/// <summary>
		/// One instance per TreeView; a later constructor call for the same view replaces the
		/// entry, and the entry is removed when the view is disposed.
		/// </summary>
		private static readonly Dictionary<TreeView, TreeViewMultiSelect> instances = new Dictionary<TreeView, TreeViewMultiSelect>();

		/// <summary>Happens when selection of treeview has changed</summary>
		public event EventHandler SelectionChanged;

		/// <summary>Creates a new instance of TreeViewMultiSelect</summary>
		public TreeViewMultiSelect(TreeView treeView)
		{
			instances[treeView] = this;

			//Get treeview
			this.treeView = treeView;

			//Init variables
			selectedNodes = new List<TreeNode>(100);
			treeNodeSettings = new Dictionary<TreeNode, TreeNodeSetting>(100);
			enabled = true;

			//Hook up handlers
			AttachHandlers();
		}

		/// <summary>Returns the assigned treeview</summary>
		public TreeView TreeView
		{
			get { return treeView; }
		}

		/// <summary>Gets or sets whether TreeViewMultiSelect manip is enabled </summary>
		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>Gets or sets whether selection over different parat node levels is enabled </summary>
		public bool AllowDifferentParent
		{
			get { return allowDifferentParent; }
			set { allowDifferentParent = value; }
		}

		/// <summary>Gets collection of currently selected nodes</summary>
		public ReadOnlyCollection<TreeNode> SelectedNodes
		{
			// Wraps the live list, so later selection changes show through it, and changing the
			// selection while enumerating it throws.
			get { return new ReadOnlyCollection<TreeNode>(selectedNodes); }
		}

		/// <summary>Gets a list of tags object of selected nodes</summary>
		/// <returns>list witg tags of type T</returns>
		public List<T> GetSelectedTags<T>()
		{
			// For a CustomTreeNode with a non-null Object, that object is used instead of Tag.
			// Nodes whose value is null or not a T are skipped, so the result can be shorter than
			// the selection.
			List<T> tags = new List<T>(selectedNodes.Count);

			foreach (TreeNode node in selectedNodes)
			{
				object tagOrTheObjectOfTheTreeNode;
				var CustomTreeNode = node as CustomTreeNode;
				if (CustomTreeNode != null && CustomTreeNode.Object != null)
				{
					tagOrTheObjectOfTheTreeNode = CustomTreeNode.Object;
				}
				else
				{
					tagOrTheObjectOfTheTreeNode = node.Tag;
				}
				
				if (tagOrTheObjectOfTheTreeNode != null && tagOrTheObjectOfTheTreeNode is T)
					tags.Add((T)tagOrTheObjectOfTheTreeNode);
			}

			return tags;
		}

		/// <summary>
		/// Pairs each value with its node. Unlike GetSelectedTags, a CustomTreeNode whose Object is
		/// not a T falls back to its Tag here.
		/// </summary>
		public List<KeyValuePair<T, TreeNode>> GetSelectedTagsTreeNode<T>()
		{
			var tags = new List<KeyValuePair<T, TreeNode>>(selectedNodes.Count);
			foreach (var node in selectedNodes)
			{
				
				var CustomTreeNode = node as CustomTreeNode;
				if (CustomTreeNode != null && CustomTreeNode.Object != null && CustomTreeNode.Object is T)
				{
					tags.Add(new KeyValuePair<T, TreeNode>((T) CustomTreeNode.Object, node));
				}
				else if (node.Tag != null && node.Tag is T)
					tags.Add(new KeyValuePair<T, TreeNode>((T)node.Tag, node));
			}
			return tags;
		}

		/// <summary>Hook up event handlers</summary>
		private void AttachHandlers()
		{
			TreeView.AfterSelect += new TreeViewEventHandler(TreeView_AfterSelect);
			TreeView.AfterCheck += new TreeViewEventHandler(TreeView_AfterCheck);
			TreeView.Disposed += TreeView_Disposed;
		}

		/// <summary>Removes the registration of the disposed view when it still belongs to this instance</summary>
		private void TreeView_Disposed(object sender, EventArgs e)
		{
			if (instances.TryGetValue(treeView, out var current) && current == this)
			{
				instances.Remove(treeView);
			}
		}

		/// <summary>
		/// Returns null when no instance was created for this view.
		/// </summary>
		public static TreeViewMultiSelect GetInstance(TreeView treeView)
		{
			if (instances.ContainsKey(treeView))
			{
				return instances[treeView];
			}
			return null;
		}

		/// <summary>Gets the original colors (during Add-Methode added from the TreeNode) from an added Node</summary>
		/// <param name="node">treeView node</param>
		/// <param name="foreColor">out param with the <b>original</b> foreColor</param>
		/// <param name="backColor">out param with the <b>original</b> backColor</param>
		/// <returns><c>true</c> if colors of this node where found</returns>
		public bool TryGetOriginalNodeColors([NotNull] TreeNode node, out Color foreColor, out Color backColor)
		{
			// Settings exist only for selected nodes, so false also means the node is not selected
			// now.
			if (node == null)
				throw new ArgumentNullException("node");

			TreeNodeSetting setting;
			if (treeNodeSettings.TryGetValue(node, out setting))
			{
				foreColor = setting.foreColor;
				backColor = setting.backColor;

				return true;				
			}
			foreColor = backColor = Color.Empty;
			return false;
		}

		/// <summary>Manipulates selection on AfterSelect</summary>
		private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			//If not enabled do nothing
			if (!Enabled)
				return;

			bool hasSameParent;

			//Cleanup selected nodes that are no long part of the tree structure
			for (int i = selectedNodes.Count - 1; i >= 0; i--)
			{
				TreeNode node = selectedNodes[i];
				if (node.TreeView == null)
					RemoveSimple(node);
				else if (node.Parent == null && !node.TreeView.Nodes.Contains(node))
					RemoveSimple(node);
			}

			//Check parent constraint
			hasSameParent = checkParentConstraint(e.Node);

			// With the constraint on, a node under another parent ignores modifier keys, and Add
			// replaces the selection with just this node.
			if (!hasSameParent && !AllowDifferentParent)
			{
				//Add anyway for treeviews root level because ClickEvent for root level treeNodes do not fire
				Add(e.Node);
			}
			else
			{
				//Handle modifier keys
				switch (Control.ModifierKeys)
				{
					// Only an exact modifier match applies, so Control+Shift falls to the default
					// branch.
					case Keys.Control:
						if (treeNodeSettings.ContainsKey(e.Node))
							Remove(e.Node);
						else
							Add(e.Node);
						break;
					case Keys.Shift:
						// The most recently added node is the anchor. With nothing selected, the
						// range is just the clicked node.
						TreeNode baseNode = null;
						if (selectedNodes.Count > 0)
							baseNode = selectedNodes[selectedNodes.Count - 1];
                        
						SelectRange(baseNode, e.Node);
						break;
					default:
						ClearSimple();
						AddSimple(e.Node);
						OnSelectionChanged(EventArgs.Empty);
						break;
				}
			}
		}

		/// <summary>Manipulates checked nodes on AfterCheck</summary>
		private void TreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			//If not enabled do nothing
			if (!enabled)
				return;

			//If multi-select treenode -> check all selected
			if (treeNodeSettings.ContainsKey(e.Node))
			{
				// Each Checked assignment raises AfterCheck again for another selected node and
				// would recurse, so the handler is turned off and restored in finally.
				bool oldValue = Enabled;
				Enabled = false;
				try
				{
					bool newValue = e.Node.Checked;
					foreach (TreeNode node in selectedNodes)
					{
						node.Checked = newValue;
					}
				}
				finally
				{
					Enabled = oldValue;
				}
			}
		}

		/// <summary>Select nodes in range of base and target node</summary>
		private void SelectRange(TreeNode baseNode, TreeNode targetNode)
		{
			#region base node is null, add target node

			//check base
			if (baseNode == null)
			{
				Add(targetNode);
				return;
			}

			//check parent
			if (baseNode.Parent != targetNode.Parent && !AllowDifferentParent)
				return;

			#endregion

			// Stays null when the target cannot be reached by walking visible nodes in either
			// direction. Then nothing is added and no event is raised.
			bool? traverseDown = null;

			#region PrevNode/NextNode is target
			
			TreeNode fooNode;
			fooNode = baseNode;
			while((fooNode = fooNode.NextVisibleNode) != null)
			{
				if(fooNode == targetNode)
				{
					traverseDown = true;
					break;
				}
			}

			if(!traverseDown.HasValue)
			{
				fooNode = baseNode;
				while((fooNode = fooNode.PrevVisibleNode) != null)
				{
					if(fooNode == targetNode)
					{
						traverseDown = false;
						break;
					}
				}
			}
			#endregion
            
			#region Add targetNode

			if(traverseDown.HasValue)
			{
				// note this adds base-node also up the hit of target node
				fooNode = baseNode;
				// The base is already selected and is not re-added. The walk adds every visible
				// node up to and including the target, and the earlier selection is kept, so Shift
				// extends it.
				while (true)
				{
                    
					fooNode = (traverseDown.Value) ? fooNode.NextVisibleNode : fooNode.PrevVisibleNode;
					
					if (fooNode == null)
						break;
					
					if (!allowDifferentParent)
					{
						if (fooNode.Parent != targetNode.Parent)
							continue;
					}
					AddSimple(fooNode);

					if (fooNode == targetNode)
						break;

				}

				OnSelectionChanged(EventArgs.Empty);
				
			}
			#endregion
		}
        
		/// <summary>Clears current selection. </summary>
		/// <remarks>this method also set <see cref="TreeView.SelectedNode"/> to null</remarks>
		public void Clear()
		{
			ClearSimple();

			treeView.SelectedNode = null;

			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>Clears curretn selection. </summary>
		/// <remarks>this method do not manipulate <see cref="TreeView.SelectedNode"/></remarks>
		public void ClearSimple()
		{
			//Set values of nodes back to their original values
			foreach (TreeNodeSetting setting in treeNodeSettings.Values)
				setting.Selected = false;

			//Clear selection dictionary
			treeNodeSettings.Clear();

			//Cleaer selection list
			selectedNodes.Clear();
		}

		/// <summary>Adds a node to the current selection</summary>
		public void Add(TreeNode node)
		{
			//If node already selescted abort
			if (treeNodeSettings.ContainsKey(node))
				return;

			//Clear current selection if node is not same parent
			bool hasSameParent = checkParentConstraint(node);
			if (!hasSameParent && !AllowDifferentParent)
				ClearSimple();

			//Add it simple
			AddSimple(node);

			OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>Adds a list of nodes to the current selection</summary>
		public void AddRange(IList<TreeNode> nodes)
		{
			// Unlike Add, nodes that fail the parent check are skipped rather than clearing the
			// selection. The first node added fixes the parent for the rest, and one event is
			// raised even if nothing was added.
			foreach (TreeNode node in nodes)
			{
				bool hasSameParent = checkParentConstraint(node);
				if (hasSameParent || AllowDifferentParent)
					AddSimple(node);
			}

			OnSelectionChanged(EventArgs.Empty);
		}
		/// <summary>Adds a node to the current selection</summary>
		/// <remarks>this method do not manipulate the selection of nodes</remarks>
		private void AddSimple(TreeNode node)
		{
			//If node already selected abort
			if (treeNodeSettings.ContainsKey(node))
				return;

			//Add node to selection
			TreeNodeSetting setting = new TreeNodeSetting(node);
			// The setting must exist before Selected is set, so it captures the original colors
			// rather than the highlight.
			setting.Selected = true;

			selectedNodes.Add(node);
			treeNodeSettings.Add(node, setting);

		}

		/// <summary>Removes a node from the current selection</summary>
		public void Remove(TreeNode node)
		{
			if (treeNodeSettings.ContainsKey(node))
			{
				//Set values of node back and remove it
				treeNodeSettings[node].Selected = false;
				// Colors are restored above, before RemoveSimple drops the setting that holds
				// them.
				RemoveSimple(node);

				//Adjust the selected node
				bool oldValue = Enabled;
				// Setting SelectedNode raises AfterSelect, which would otherwise be treated as a
				// click and reset the selection.
				Enabled = false;
				try
				{
					if (selectedNodes.Count > 0)
						TreeView.SelectedNode = selectedNodes[selectedNodes.Count - 1];
					else
						TreeView.SelectedNode = null;
				}
				finally { Enabled = oldValue; }

				OnSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>Removes a node from the current selection</summary>
		private void RemoveSimple(TreeNode node)
		{
			if (treeNodeSettings.ContainsKey(node))
			{
				//Remove node from selection
				treeNodeSettings.Remove(node);
				selectedNodes.Remove(node);
			}
		}

		/// <summary>Checks whether the new selection has the same parent node over all other selectedNodes</summary>
		private bool checkParentConstraint(TreeNode treeNode)
		{
			// An empty selection accepts any node. Root nodes all share the null parent.
			if (selectedNodes.Count != 0)
			{
				foreach (TreeNode test in SelectedNodes)
				{
					if (test.Parent != treeNode.Parent)
						return false;
				}
			}

			return true;
		}

		/// <summary>Fires SelectionChanged event</summary>
		private void OnSelectionChanged(EventArgs args)
		{
			if (SelectionChanged != null)
				SelectionChanged(this, args);
		}

	}
}
