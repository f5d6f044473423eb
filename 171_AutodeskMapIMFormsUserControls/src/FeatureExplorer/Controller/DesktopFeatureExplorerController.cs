/*
 * Connects a UniversalController's node model and actions to a Windows Forms TreeView and to the
 * document's map. InitActions turns each controller action into a toolbar and context-menu Action
 * wired through an ActionProxy, and stores it by key so tree events can run the zoom and open
 * actions. InitTree rebuilds the tree from the controller's nodes and restores the earlier
 * expansion and selection by key paths. Child tree nodes are created only when a node is first
 * expanded or searched. The remaining members move the selection, remove nodes and pass zoom,
 * highlight and delete requests on to the map and dialogs.
 */
#region Imports

using System;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.ImageResources.Tiff;

#endregion

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
	// the desktop explorer works on the Windows Forms tree (016's Forms.TreeView is the web/desktop dialog control)
	using TreeView = System.Windows.Forms.TreeView;
	using TreeNode = System.Windows.Forms.TreeNode;
  internal class DesktopFeatureExplorerController : AbstractDesktopFeatureExplorerController, IFeatureExplorerController
  {
    #region Types

    /// <summary>
    /// Forwards the events of one Action to its UniversalAction, then copies the UniversalAction's
    /// state back onto the Action. The event subscriptions made in the constructor keep the proxy
    /// reachable, even though InitActions drops the reference.
    /// </summary>
    private class ActionProxy
    {
      private readonly DesktopFeatureExplorerController desktopController;

      private readonly Action toForward;
      private readonly UniversalAction action;

      public ActionProxy(DesktopFeatureExplorerController desktopController, Action toForward, UniversalAction action)
      {
        this.desktopController = desktopController;

        this.toForward = toForward;
        this.action = action;

        toForward.AdaptActionToSelection += AdaptActionToSelection;
        toForward.Execute += Execute;
      }

      /// <summary>
      /// Lets the universal action adapt itself to the current controller state, then refreshes the
      /// Action from it.
      /// </summary>
      private void AdaptActionToSelection(object sender, SelectionEventArgs e)
      {
        try
        {
          action.Adapt(desktopController.controller);
          UpdateAction();
        }
        catch (System.Exception ex)
        {
		  	// The action's caption, or its tooltip when it has no caption, names the failing
		  	// action. The exception dialog appears only when HandleException returns false.
		  	if (!Autodesk.Map.IM.Forms.Extensions.HandleException(ex, desktopController.Document,
                                          action.ContextMenuCaption ?? action.TooltipText))
            Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
        }
      }

      /// <summary>
      /// Runs the universal action against the controller, then refreshes the Action, because
      /// running it can change its caption, image or enabled state.
      /// </summary>
      private void Execute(object sender, SelectionEventArgs e)
      {
        try
        {
          action.Execute(desktopController.controller);
          UpdateAction();
        }
        catch (System.Exception ex)
        {
		  	if (!Autodesk.Map.IM.Forms.Extensions.HandleException(ex, desktopController.Document,
                                          action.ContextMenuCaption ?? action.TooltipText))
            Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
        }
      }

      /// <summary>
      /// A null caption hides the action from the context menu, and a null image name hides it from
      /// the toolbar.
      /// </summary>
      private void UpdateAction()
      {
        toForward.Caption = action.ContextMenuCaption;
        toForward.VisibleInContextMenu = action.ContextMenuCaption != null;

        toForward.ImagePath = action.ToolbarImageName;
        toForward.VisibleInToolbar = action.ToolbarImageName != null;
        toForward.Tooltip = action.TooltipText;

        toForward.Enabled = action.Enabled;
        toForward.Visible = action.Visible;
      }
    }

    #endregion

    /// <summary>
    /// Placeholder tag for the single dummy child that BuildTreeNodes gives a node that has
    /// subnodes. This makes the tree show an expand glyph before the real children exist. It is
    /// compared by reference only.
    /// </summary>
    private static readonly object BUILD_CHILDREN = new object();

    private readonly UniversalController controller;
    private readonly ImageList imageList;
    private TreeView lastTreeView;
    /// <summary>
    /// Maps each action key to its UniversalAction, so the select and double-click handlers can
    /// find the zoom and open actions. InitActions fills it.
    /// </summary>
    private readonly HashMap<string, UniversalAction> actions;

    internal DesktopFeatureExplorerController(UniversalController controller, Document document, bool isThemeSupportable = false)
      : base (document, null, null)
    {
      this.controller = controller;
      // Index 0 of this list is the fallback image used by GetImageIndex for nodes without an
      // image name.
      this.imageList = TiffImageListProvider.GetImageList(isThemeSupportable);
      this.actions = new HashMap<string, UniversalAction>(EqualityComparers.StringEqualityComparer.Instance);
    }

    #region Actions and Tree Initialization

    /// <summary>
    /// Rebuilds the key map on every call. The key "|" produces a separator, which gets a unique
    /// name from a running counter, so three separators become TB_ACT_SEPARATOR_0, _1 and _2.
    /// </summary>
    public override System.Collections.Generic.ICollection<Action> InitActions()
    {
      actions.Clear();

      IList<UniversalAction> universalActions = controller.CreateActions();
      List<Action> result = new List<Action>();
      int sepCount = 0;

      // Reference equality gives each distinct UniversalActionGroup instance exactly one
      // ActionGroup, which all its actions share.
      HashMap<UniversalActionGroup, ActionGroup> groups = new HashMap<UniversalActionGroup, ActionGroup>(EqualityComparers.ReferenceEqualityComparer<UniversalActionGroup>.Instance);

      foreach (UniversalAction universalAction in universalActions)
      {
        string key = universalAction.Key;
        if ("|".Equals(key))
        {
          // Separator
          result.Add(new ActionSeparator(string.Format(CultureInfo.InvariantCulture,
                                                       "TB_ACT_SEPARATOR_{0}",
                                                       sepCount++)));
        }
        else
        {
          actions.Add(key, universalAction);

          // A null or empty toolbar image name becomes an empty string here. Toolbar visibility
          // below depends only on whether the name is null.
          Action action = new Action(key,
                                     string.IsNullOrEmpty(universalAction.ToolbarImageName) ? string.Empty : universalAction.ToolbarImageName,
                                     universalAction.ContextMenuCaption,
                                     universalAction.TooltipText,
                                     true, true, true);

          action.VisibleInToolbar = universalAction.ToolbarImageName != null;
          action.VisibleInContextMenu = universalAction.ContextMenuCaption != null;

          // The proxy needs no stored reference, because its constructor subscribes it to the
          // action's events.
          new ActionProxy(this, action, universalAction);
          if (universalAction.Group != null)
          {
            ActionGroup group;
            if (!groups.TryGetValue(universalAction.Group, out group))
            {
              group = new ActionGroup(universalAction.Group.Text);
              groups.Add(universalAction.Group, group);
            }
            action.Group = group;
          }

          result.Add(action);
        }
      }
      return result;
    }

    /// <summary>
    /// Handlers and the image list are attached only when the TreeView instance changes, so
    /// repeated calls never subscribe the same handlers twice.
    /// </summary>
    public override void InitTree()
    {
      if (!ReferenceEquals(lastTreeView, TreeView))
      {
        lastTreeView = TreeView;
        TreeView.ImageList = imageList;
        TreeView.BeforeExpand += TreeView_BeforeExpand;
        TreeView.AfterSelect += TreeView_AfterSelect;
        TreeView.NodeMouseDoubleClick += TreeView_NodeMouseDoubleClick;
      }

      object[] selectedPath = null;
      List<object[]> expandedPaths = new List<object[]>();
      TreeNode selectedNode = TreeView.SelectedNode;
      {
        // Walks the tree depth-first without recursion and records key paths. Each saved
        // enumerator on the stack matches one key in path. When an enumerator runs out, the walk
        // pops both the key and the enumerator. Only children of expanded nodes are visited.
        List<object> path = new List<object>();
        Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        System.Collections.IEnumerator iterator = TreeView.Nodes.GetEnumerator();
        while (true)
        {
          if (!iterator.MoveNext())
          {
            if (stack.Count == 0)
              break;
            path.RemoveAt(path.Count - 1);
            iterator = stack.Pop();
          }
          else
          {
            TreeNode node = (TreeNode)iterator.Current;
            if (ReferenceEquals(node, selectedNode))
            {
              // The selected node's key is added only long enough to copy the full path, then
              // removed so the walk can continue at the same depth.
              path.Add(((INodeInformation)node.Tag).Key);
              selectedPath = path.ToArray();
              path.RemoveAt(path.Count - 1);
            }
            if (node.IsExpanded)
            {
              path.Add(((INodeInformation)node.Tag).Key);
              expandedPaths.Add(path.ToArray());
              stack.Push(iterator);
              iterator = node.Nodes.GetEnumerator();
            }
          }
        }
      }

      // Records the child position matched at each level of the selected path. If the exact path
      // is gone after the rebuild, FindNode can fall back to whatever node now sits at the old
      // position.
      int[] selectedPathIndexes;
      if (selectedPath == null)
        selectedPathIndexes = null;
      else
      {
        selectedPathIndexes = new int[selectedPath.Length];
        TreeNodeCollection curList = TreeView.Nodes;
        for (int i = 0; i < selectedPath.Length; i++)
        {
          object curObj = selectedPath[i];
          for (int j = 0; j < curList.Count; j++)
          {
            object nodeKey = ((INodeInformation)curList[j].Tag).Key;
            if (curObj == null ? nodeKey == null : curObj.Equals(nodeKey))
            {
              selectedPathIndexes[i] = j;
              curList = curList[j].Nodes;
              break;
            }
          }
        }
      }

      try
      {
        TreeView.BeginUpdate();

        TreeView.Nodes.Clear();
        // The new top-level nodes come from the controller's current model. Deeper levels hold
        // only placeholders until FindNode or an expand builds them.
        TreeView.Nodes.AddRange(BuildTreeNodes(controller.Nodes));

        foreach (object[] objs in expandedPaths)
        {
          // FindNode builds the children along each saved path as it walks it, so even a deep path
          // can be found and expanded.
          TreeNode node = FindNode(objs, null, false);
          if (node != null)
            node.Expand();
        }

        // Selection is restored in order of preference: the exact key path, then the node at the
        // old position or its nearest matched ancestor, then the first root.
        if (selectedPath == null)
        {
          if (TreeView.Nodes.Count > 0)
            TreeView.SelectedNode = TreeView.Nodes[0];
        }
        else
        {
          TreeNode result = FindNode(selectedPath, null, false);
          if (result != null)
            TreeView.SelectedNode = result;
          else
          {
            result = FindNode(selectedPath, selectedPathIndexes, true);
            if (result != null)
              TreeView.SelectedNode = result;
            else if (TreeView.Nodes.Count > 0)
              TreeView.SelectedNode = TreeView.Nodes[0];
          }
        }

        // A tree with a single root is always shown with that root expanded.
        if ((TreeView.Nodes.Count == 1) && !TreeView.Nodes[0].IsExpanded)
          TreeView.Nodes[0].Expand();
      }
      finally
      {
        TreeView.EndUpdate();
      }
    }

    /// <summary>
    /// Calls from other threads are queued to the TreeView's thread with BeginInvoke. In that case
    /// the rebuild happens after this method returns.
    /// </summary>
    public void RefreshExplorer()
    {
      if (TreeView.InvokeRequired)
      {
        TreeView.BeginInvoke(new MethodInvoker(delegate
        {
          InitTree();
        }));
      } else
        InitTree();
    }

    /// <summary>
    /// Returns false when no tree node carries this info. If the removed node was selected, the
    /// selection moves to its next sibling, to its previous sibling when it was last, or to its
    /// parent when it was an only child. A selected root node leaves the tree with no selection.
    /// </summary>
    public bool RemoveNodeFromTree(INodeInformation info)
    {
      TreeNode parentNode;
      TreeNode node = FindNode(info, out parentNode);

      if (node == null)
        return false;

      if (ReferenceEquals(node, TreeView.SelectedNode))
      {
        if (parentNode == null)
          TreeView.SelectedNode = null;
        else
          for (int i = 0; i < parentNode.Nodes.Count; i++)
            if (ReferenceEquals(node, parentNode.Nodes[i]))
            {
              if (i == parentNode.Nodes.Count - 1)
              {
                if (parentNode.Nodes.Count == 1)
                {
                  TreeView.SelectedNode = parentNode;
                  break;
                }
                else
                  TreeView.SelectedNode = parentNode.Nodes[i - 1];
                break;
              }
              else
                TreeView.SelectedNode = parentNode.Nodes[i + 1];
              break;
            }
      }

      try
      {
        TreeView.BeginUpdate();
        if (parentNode == null)
          TreeView.Nodes.Remove(node);
        else
          parentNode.Nodes.Remove(node);
      }
      finally
      {
        TreeView.EndUpdate();
      }

      return true;
    }

    /// <summary>
    /// The getter returns the Tag of the selected tree node. The setter searches the controller's
    /// node model depth-first for this exact instance, then selects the tree node at the matching
    /// key path.
    /// </summary>
    public INodeInformation Selected
    {
      get
      {
        TreeNode selection = TreeView.SelectedNode;
        if (selection == null)
          return null;
        return (INodeInformation)selection.Tag;
      }
      set
      {
        List<object> path = new List<object>();
        Stack<IEnumerator<INodeInformation>> stack = new Stack<IEnumerator<INodeInformation>>();
        IEnumerator<INodeInformation> iterator = controller.Nodes.GetEnumerator();
        while (true)
        {
          if (!iterator.MoveNext())
          {
            // The whole model was searched without finding the value.
            if (stack.Count == 0)
              throw new ArgumentOutOfRangeException("value");

            path.RemoveAt(path.Count - 1);
            iterator = stack.Pop();
          }
          else
          {
            INodeInformation node = iterator.Current;
            if (ReferenceEquals(node, value))
            {
              path.Add(node.Key);
              TreeNode selectedNode = FindNode(path.ToArray(), null, false);
              // The node exists in the model, but the tree has no node at that key path.
              if (selectedNode == null)
                throw new InvalidOperationException();

              TreeView.SelectedNode = selectedNode;

              break;
            }
            if (node.HasSubnodes)
            {
              path.Add(node.Key);
              stack.Push(iterator);
              iterator = node.GetSubnodes().GetEnumerator();
            }
          }
        }
      }
    }

    #endregion

    #region UI methods

    public void ShowErrorMessage(string caption, string text)
    {
      MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    /// <summary>
    /// The dialog is disposed before the callback runs. The callback runs only when the user
    /// answers Yes.
    /// </summary>
    public void ConfirmDelete(INodeInformation node, IList<FcFidPair> features, GenericDelegate<INodeInformation, IList<FcFidPair>> deleteConfirmed)
    {
      bool deleteConfirm;
      using (DeleteConfirmDialog dialog = new DeleteConfirmDialog(Document, features))
      {
        deleteConfirm = dialog.ShowDialog() == DialogResult.Yes;
      }

      if (deleteConfirm)
        deleteConfirmed(node, features);
    }

    public void ZoomTo(BoundingCube bounds)
    {
      // Zooms to the box spanned by the bounds' minimum and maximum corners.
      Document.Map.ZoomGoTo(new Point(bounds.MinX, bounds.MinY, bounds.MinZ),
                            new Point(bounds.MaxX, bounds.MaxY, bounds.MaxZ));
    }

    public void ZoomTo(IList<FcFidPair> features)
    {
      Map.MapFeatureClassFIDs feats = new Map.MapFeatureClassFIDs();
      feats.Add(features);
      Document.Map.ZoomGoTo(feats);
    }

    public void Highlight(IList<FcFidPair> features)
    {
      Map.MapFeatureClassFIDs feats = new Map.MapFeatureClassFIDs();
      feats.Add(features);
      Document.Map.HighlightFeatures(feats, Map.MapLogic.HighlightModes.Highlight, false);
    }

    public void Unhighlight()
    {
      Document.Map.UnhighlightFeatures();
    }

    public void BringToFront()
    {
      TreeView.Focus();
    }

    public event EventHandler AfterSelect;

    #endregion

    #region Helper Functions

    /// <summary>
    /// Each node shows the same image whether it is selected or not. A node with subnodes gets one
    /// placeholder child instead of its real children.
    /// </summary>
    private TreeNode[] BuildTreeNodes(IList<INodeInformation> infos)
    {
      TreeNode[] result = new TreeNode[infos.Count];

      for (int i = 0; i < infos.Count; i++)
      {
        INodeInformation info = infos[i];

        TreeNode node = new TreeNode
        {
          ImageIndex = GetImageIndex(info.ImageName),
          Text = info.Text,
          Tag = info,
          ToolTipText = info.ToolTipText
        };
        node.SelectedImageIndex = node.ImageIndex;

        if (info.HasSubnodes)
        {
          TreeNode child = new TreeNode();
          child.Tag = BUILD_CHILDREN;
          node.Nodes.Add(child);
        }

        result[i] = node;
      }

      return result;
    }

    /// <summary>
    /// Builds the real children only the first time a node is expanded, when its only child is the
    /// placeholder. Later expansions leave existing nodes untouched.
    /// </summary>
    private void TreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
    {
      TreeNode nodeToExpand = e.Node;
      if ((nodeToExpand.Nodes.Count == 1) && (BUILD_CHILDREN == nodeToExpand.Nodes[0].Tag))
      {
        try
        {
          INodeInformation info = (INodeInformation)nodeToExpand.Tag;
          TreeView.BeginUpdate();
          nodeToExpand.Nodes.Clear();
          nodeToExpand.Nodes.AddRange(BuildTreeNodes(info.GetSubnodes()));
        }
        finally
        {
          TreeView.EndUpdate();
        }
      }
    }

    protected override int GetImageIndex(string imageName)
    {
      // A null or empty image name maps to index 0.
      if (string.IsNullOrEmpty(imageName))
        return 0;

      return TiffImageListProvider.GetImageIndex(imageName);
    }

    /// <summary>
    /// Searches the tree nodes already built, depth-first, comparing Tag to info by reference. Each
    /// stack entry saves the parent that was current before descending, so popping restores the
    /// right parent for the remaining siblings.
    /// </summary>
    private TreeNode FindNode(INodeInformation info, out TreeNode parent)
    {
      Stack<KeyValuePair<TreeNode, System.Collections.IEnumerator>> stack = new Stack<KeyValuePair<TreeNode, System.Collections.IEnumerator>>();
      parent = null;
      System.Collections.IEnumerator iterator = TreeView.Nodes.GetEnumerator();
      while (true)
      {
        if (!iterator.MoveNext())
        {
          if (stack.Count == 0)
            return null;

          KeyValuePair<TreeNode, System.Collections.IEnumerator> old = stack.Pop();
          parent = old.Key;
          iterator = old.Value;
        } else
        {
          TreeNode node = (TreeNode) iterator.Current;
          if (ReferenceEquals(node.Tag, info))
            return node;
          if (node.Nodes.Count > 0)
          {
            stack.Push(new KeyValuePair<TreeNode, System.Collections.IEnumerator>(parent, iterator));
            parent = node;
            iterator = node.Nodes.GetEnumerator();
          }
        }
      }
    }

    /// <summary>
    /// Follows the key path one level at a time and builds placeholder children on the way. When a
    /// level has no match and returnPredecessor is true, pathIndexes must be given. In that case
    /// the method returns the node at the recorded index if it is still in range, or otherwise the
    /// last matched ancestor, which is null at the root level. Example: for path [A,B] with indexes
    /// [0,2], if B is missing and A now has 2 children, index 2 is out of range and A is returned.
    /// </summary>
    private TreeNode FindNode(object[] path, int[] pathIndexes, bool returnPredecessor)
    {
      TreeNodeCollection curList = TreeView.Nodes;
      TreeNode lastList = null;
      TreeNode nextList = null;
      for (int i = 0; i < path.Length; i++)
      {
        object curObj = path[i];
        for (int j = 0; j < curList.Count; j++)
        {
          object nodeKey = ((INodeInformation)curList[j].Tag).Key;
          // Two null keys count as equal, so a category with a null caption can still be matched.
          if (nodeKey == null ? curObj == null : nodeKey.Equals(curObj))
          {
            nextList = curList[j];
            break;
          }
        }
        if (nextList == null)
        {
          if (returnPredecessor)
          {
            int buildIndex = pathIndexes[i];
            if (buildIndex < curList.Count)
            {
              return curList[buildIndex];
            }
            return lastList;
          }
          return null;
        }
        lastList = nextList;
        // Children must exist before the next level can be searched, so the placeholder is
        // replaced here just as in TreeView_BeforeExpand.
        if ((nextList.Nodes.Count == 1) && (BUILD_CHILDREN == nextList.Nodes[0].Tag))
        {
          try
          {
            INodeInformation info = (INodeInformation)nextList.Tag;
            TreeView.BeginUpdate();
            nextList.Nodes.Clear();
            nextList.Nodes.AddRange(BuildTreeNodes(info.GetSubnodes()));
          }
          finally
          {
            TreeView.EndUpdate();
          }
        }
        curList = nextList.Nodes;
        nextList = null;
      }
      return lastList;
    }

    /// <summary>
    /// Runs the zoom action on every selection when ZoomOnClick is set and the action is registered
    /// and enabled. It then raises AfterSelect for outside listeners.
    /// </summary>
    private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      UniversalAction zoomAction;
      if (ZoomOnClick && actions.TryGetValue(ZoomToAction, out zoomAction) && zoomAction.Enabled)
      {
        zoomAction.Execute(controller);
      }
      if (AfterSelect != null)
        AfterSelect(this, EventArgs.Empty);
    }

    /// <summary>
    /// When OpenGenericDialogOnDoubleClick is set, runs the registered open action on double-click,
    /// if that action is enabled.
    /// </summary>
    private void TreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      UniversalAction openGenericAction;
      if (OpenGenericDialogOnDoubleClick && actions.TryGetValue(OpenGenericAction, out openGenericAction) && openGenericAction.Enabled)
      {
        openGenericAction.Execute(controller);
      }
    }

    #endregion
  }
}
