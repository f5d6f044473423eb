using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.PointNumbering;

namespace Autodesk.Map.IM.Forms.UserControls.PointNumbering
{
  using TreeNode = System.Windows.Forms.TreeNode;
  using TreeView = System.Windows.Forms.TreeView;

  /// <summary>
  /// The point number groups of a document as a tree: each group with the feature classes (those holding the point
  /// number attribute) that it numbers. Selecting a node, or renaming a group in place, tells the owner which one.
  /// </summary>
  public class PointNumberGroupTreeView : UserControl
  {
    private readonly TreeView treeView;

    public PointNumberGroupTreeView()
    {
      treeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false, LabelEdit = true };
      treeView.AfterSelect += (sender, e) => Raise(TreeViewNodeSelected, e.Node);
      treeView.BeforeLabelEdit += (sender, e) => e.CancelEdit = !(Data(e.Node) is PointNumberGroup);
      treeView.AfterLabelEdit += TreeView_AfterLabelEdit;
      Controls.Add(treeView);
    }

    /// <summary>A node was selected.</summary>
    public event EventHandler<TreeViewNodeSelectedEventArgs> TreeViewNodeSelected;

    /// <summary>A group was renamed.</summary>
    public event EventHandler<TreeViewNodeSelectedEventArgs> TreeViewNodeRenamed;

    /// <summary>
    /// Fills the tree with the groups of <paramref name="connection"/> and, under each, its feature classes that hold
    /// <paramref name="attributeName"/>.
    /// </summary>
    public void Initialize(TBConnection connection, string attributeName, string ruleGroup)
    {
      if (connection == null) throw new ArgumentNullException("connection");

      treeView.BeginUpdate();
      treeView.Nodes.Clear();
      var groupNodes = new Dictionary<long, TreeNode>();
      foreach (PointNumberGroup group in connection.PointNumberGroups)
      {
        TreeNode node = treeView.Nodes.Add(group.Name);
        node.Tag = new TreeNodeDataObject(group);
        groupNodes[group.ID] = node;
      }
      foreach (FeatureClass featureClass in connection.FeatureClasses)
      {
        if (featureClass.Attributes[attributeName] == null) continue;
        PointNumberGroup group = connection.PointNumberGroups.GetRelatedPointNumberGroup(featureClass);
        TreeNode groupNode;
        if (group != null && groupNodes.TryGetValue(group.ID, out groupNode))
          groupNode.Nodes.Add(featureClass.Caption).Tag = new TreeNodeDataObject(featureClass);
      }
      treeView.ExpandAll();
      treeView.EndUpdate();
    }

    /// <summary>The width the tree's widest node needs.</summary>
    public int GetInnerWidth()
    {
      int width = ControlHiPPIHelper.ReCalcValueUnderHiPPI(150);
      foreach (TreeNode node in treeView.Nodes)
        width = Math.Max(width, Widest(node));
      return width;
    }

    /// <summary>Scales the tree's indent to the display's DPI.</summary>
    public void ReLayoutUnderHiPPI()
    {
      treeView.Indent = ControlHiPPIHelper.ReCalcValueUnderHiPPI(treeView.Indent);
    }

    private static int Widest(TreeNode node)
    {
      int width = node.Bounds.Right;
      foreach (TreeNode child in node.Nodes)
        width = Math.Max(width, Widest(child));
      return width;
    }

    private void TreeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
    {
      var group = Data(e.Node) as PointNumberGroup;
      if (group == null || string.IsNullOrEmpty(e.Label))
      {
        e.CancelEdit = true;
        return;
      }
      group.Name = e.Label;
      group.Update();
      Raise(TreeViewNodeRenamed, e.Node);
    }

    private static object Data(TreeNode node)
    {
      var data = node == null ? null : node.Tag as TreeNodeDataObject;
      return data == null ? null : data.DataObject;
    }

    private void Raise(EventHandler<TreeViewNodeSelectedEventArgs> handler, TreeNode node)
    {
      if (handler != null && node != null)
        handler(this, new TreeViewNodeSelectedEventArgs(node.Tag as TreeNodeDataObject));
    }

    /// <summary>What a node stands for: a <see cref="PointNumberGroup"/> or a <see cref="FeatureClass"/>.</summary>
    public class TreeNodeDataObject
    {
      public TreeNodeDataObject(object dataObject)
      {
        DataObject = dataObject;
      }

      public object DataObject { get; private set; }
    }

    /// <summary>The node selected or renamed.</summary>
    public class TreeViewNodeSelectedEventArgs : EventArgs
    {
      public TreeViewNodeSelectedEventArgs(TreeNodeDataObject treeNodeDataObject)
      {
        TreeNodeDataObject = treeNodeDataObject;
      }

      public TreeNodeDataObject TreeNodeDataObject { get; private set; }
    }
  }
}
