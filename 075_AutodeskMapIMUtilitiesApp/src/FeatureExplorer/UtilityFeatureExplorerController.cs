/*
 * Shows utility features in a WinForms tree and drives the explorer toolbar for them. InitTree
 * turns the explorer data into nodes whose Tag says what they stand for: a category, a
 * FeatureClass, or a leaf holding one container's feature list. Each action gathers the features
 * under the selected node with a recursive walk that keeps one feature per FID, then highlights,
 * zooms to, opens or deletes them. The adapt handlers enable an action only when that walk finds
 * something it can use, and UpdateFeatureCount recomputes the leaf counts shown in category and
 * class captions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Utilities.App.Properties;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Config;
using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using TreeNode = System.Windows.Forms.TreeNode;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace Autodesk.Map.IM.Utilities.App.FeatureExplorer
{
  public class UtilityFeatureExplorerController: AbstractDesktopFeatureExplorerController, IUtilityFeatureController
  {
    private UtilityFeatureExplorerData _data;

    public UtilityFeatureExplorerData Data
    {
      get
      {
        return _data;
      }
    }
    public UtilityFeatureExplorerController(Document document, UtilityFeatureExplorerData data) : 
      this(document, data, null, null)
    {
    }

    public UtilityFeatureExplorerController(Document document, UtilityFeatureExplorerData data,
      string settingsThema, string settingsKeyZoomOnClick) : 
      base(document, settingsThema, settingsKeyZoomOnClick)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }
      _data = data;
    }

    /// <summary>
    /// Hooks this controller's handlers to the base actions by id and returns that same collection;
    /// actions with other ids are left as they are. Each call adds the handlers again, so a second
    /// call on the same actions would run every handler twice.
    /// </summary>
    public override ICollection<Action> InitActions()
    {
      ICollection<Action> actions = base.Actions;
      foreach (Action action in base.Actions)
      {
        if (action.Id.Equals("TB_ACT_OPEN_GENERIC"))
        {
          action.Execute += new EventHandler<SelectionEventArgs>(openGenericAction_Execute);
          action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(openGenericAction_AdaptActionToSelection);
        }
        else if (action.Id.Equals("TB_ACT_HIGHLIGHT"))
        {
          action.Execute += new EventHandler<SelectionEventArgs>(highlightAction_Execute);
          action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(highlightAction_AdaptActionToSelection);
        }
        else if (action.Id.Equals("TB_ACT_UNHIGHLIGHT"))
        {
          action.Execute += new EventHandler<SelectionEventArgs>(unhighlightAction_Execute);
          action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(unhighlightAction_AdaptActionToSelection);
        }
        else if (action.Id.Equals("TB_ACT_ZOOM_TO"))
        {
          action.Execute += new EventHandler<SelectionEventArgs>(zoomToAction_Execute);
          action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(zoomToAction_AdaptActionToSelection);
        }
        else if (action.Id.Equals("TB_ACT_DELETE"))
        {
          action.Execute += new EventHandler<SelectionEventArgs>(deleteAction_Execute);
          action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(deleteAction_AdaptActionToSelection);
        }        
      }
      return actions;
    }

    private void openGenericAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
    {
      AdaptActionToSelection(sender as Action, e.TreeNode, false);
    }

    private void highlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
    {
      Action action = sender as Action;
      TreeNode treeNode = e.TreeNode as TreeNode;

      // Counts only features with geometry; more than one switches the icon to the highlight-all
      // image, while one or none keeps the single-feature image.
      int featureCount = AdaptActionToSelection(action, treeNode, true);

      if (featureCount > 1)
      {
        action.ImagePath = "HighlightAll";
      }
      else
      {
        action.ImagePath = "HighlightFeature";
      }
    }

    private void unhighlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
    {
      Action action = sender as Action;
      // Unhighlighting clears the whole map, so it does not depend on the selection.
      action.Enabled = true;
    }

    private void zoomToAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
    {
      AdaptActionToSelection(sender as Action, e.TreeNode, true);
    }

    /// <summary>
    /// Enabled only when the node yields at least one feature and both feature classes of every
    /// feature are modifiable in the selected job; the first class pair that fails leaves the
    /// action disabled.
    /// </summary>
    private void deleteAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
    {
      Action action = sender as Action;
      action.Enabled = false;

      if (e.TreeNode == null)
      {
        return;
      }
      ICollection<UtilityFeature> features = GetFeaturesForTreeNode(e.TreeNode as TreeNode, false);
      
      if (features.Count < 1)
      {
        return;
      }

      // Remembers classes already checked so that each attribute/geometry pair is tested only
      // once; a pair is stored only after both of its classes pass.
      Collections.Generic.HashSet<FeatureClass> passedFClasses = new Collections.Generic.HashSet<FeatureClass>();
      
      foreach (UtilityFeature utilityFeature in features)
      {
        if (!passedFClasses.Contains(utilityFeature.UtilityFeatureClass.AttrFeatureClass) ||
          !passedFClasses.Contains(utilityFeature.UtilityFeatureClass.GeomFeatureClass))
        {
          if (utilityFeature.UtilityFeatureClass.AttrFeatureClass.ModifiableInSelectedJob &&
            utilityFeature.UtilityFeatureClass.GeomFeatureClass.ModifiableInSelectedJob)
          {
            passedFClasses.Put(utilityFeature.UtilityFeatureClass.AttrFeatureClass);
            passedFClasses.Put(utilityFeature.UtilityFeatureClass.GeomFeatureClass);
          }
          else
          {
            return;
          }
        }

      }
      action.Enabled = true;
    }

    
    /// <summary>
    /// Enables the action when the walk from the node finds at least one feature, counting only
    /// features with geometry when usefulForGeomsOnly is set, and returns that count; a null node
    /// disables the action and returns 0.
    /// </summary>
    protected int AdaptActionToSelection(Action action, object treeNode, bool usefulForGeomsOnly)
    {
      if(treeNode == null)
      {
        action.Enabled = false;
        return 0;
      }

      TreeNode tNode = treeNode as TreeNode;
      int nodeCount = GetFeaturesForTreeNode(tNode, usefulForGeomsOnly).Count;
      action.Enabled = (nodeCount > 0);
      return nodeCount;
    }

    private void openGenericAction_Execute(object sender, SelectionEventArgs e)
    {
      TreeNode tNode = e.TreeNode as TreeNode;
      if (tNode != null)
      {
        OpenGenericDialog(tNode);
      }
    }

    private void highlightAction_Execute(object sender, SelectionEventArgs e)
    {
      TreeNode tNode = e.TreeNode as TreeNode;
      if (tNode != null)
      {
        Highlight(tNode);
      }
    }

    private void unhighlightAction_Execute(object sender, SelectionEventArgs e)
    {
      TreeNode tNode = e.TreeNode as TreeNode;
      if (tNode != null)
      {
        Unhighlight(tNode);
      }
    }

    private void zoomToAction_Execute(object sender, SelectionEventArgs e)
    {
      TreeNode tNode = e.TreeNode as TreeNode;
      if (tNode != null)
      {
        ZoomTo(tNode);
      }
    }

    private void deleteAction_Execute(object sender, SelectionEventArgs e)
    {
      TreeNode tNode = e.TreeNode as TreeNode;
      if (tNode != null)
      {
        Delete(tNode);
      }
    }

    private void Delete(TreeNode treeNode)
    {
      if (treeNode == null)
      {
        throw new ArgumentNullException("treeNode");
      }

      // Nothing is deleted unless the user confirms.
      if (ConfirmDelete(treeNode))
      {
        try
        {
          // Features are collected with duplicates removed by FID and deleted one by one; the node
          // is removed only after every deletion succeeds.
          ICollection<UtilityFeature> featureCollection = GetFeaturesForTreeNode(treeNode, false);
          foreach (UtilityFeature utilityFeature in featureCollection)
          {
            utilityFeature.UtilityFeatureClass.DeleteFeature(utilityFeature);
          }

          RemoveTreeNode(treeNode);
        }
        catch (System.Exception e)
        {
          // An exception that is not handled propagates; a handled one makes the tree rebuild from
          // the explorer data instead of removing the node, because some features may already have
          // been deleted before the failure.
          if(!e.HandleException(Document, ProductInfo.CurrentProductName))
          {
            throw;
          }

          InitTree();
        }

      }
    }

    private void Highlight(TreeNode treeNode)
    {
      if (treeNode == null)
      {
        throw new ArgumentNullException("treeNode");
      }

      // Stops quietly when the map does not support highlighting or is not connected; only
      // features with geometry are highlighted.
      if (!Document.Map.IsValid((MapLogic.Members) MapLogic.Members.HighlightFeatures))
      {
        return;
      }
      if (!CheckConnectedToMap())
      {
        return;
      }
      
      ICollection<UtilityFeature> featureCollection = GetFeaturesForTreeNode(treeNode, true);

      if (featureCollection.Count > 0)
      {
        Document.HighlightFeatures(featureCollection, true);
      }
    }

    public override void InitTree()
    {
      if(TreeView == null)
      {
        throw new InvalidOperationException();
      }

      try
      {
        TreeView.Nodes.Clear();
        TreeView.BeginUpdate();

        TreeNode topNode = null;
        if(Data.ShowCategories)
        {
          topNode = new TreeNode(Data.RootNodeText);
        }

        // Groups containers under the attribute feature class of their first feature, comparing
        // values with the container comparer.
        MultiHashMap<FeatureClass, UtilityFeatureExplorerContainer, List<UtilityFeatureExplorerContainer>>
          nodesForCategory = new MultiHashMap<FeatureClass, UtilityFeatureExplorerContainer, 
            List<UtilityFeatureExplorerContainer>>(
            0, 
            Collections.Generic.EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, 
            Collections.Generic.ContainerManipulators.ListManipulator<UtilityFeatureExplorerContainer>.Instance, 
            UtilityFeatureContainerComparer.Instance);

        FeatureClass fClass = null;
        foreach (UtilityFeatureExplorerCategory category in Data.CategoryList)
        {
          foreach(UtilityFeatureExplorerContainer featureContainer in category.UtilityFeatureList)
          {
            List<UtilityFeature> utilityFeatures = featureContainer.UtilityFeatures;
            // Containers with no features are skipped and never appear in the tree.
            if(utilityFeatures.Count > 0)
            {
              fClass = utilityFeatures[0].UtilityFeatureClass.AttrFeatureClass;
              nodesForCategory.PutValue(fClass, featureContainer);
            }           
          }

          // With categories shown, each category gets its own node built from the map, and the map
          // is then cleared so classes from one category do not carry into the next. For example,
          // a category with three Pipe containers and two Valve containers gets 5 in its caption.
          if (Data.ShowCategories)
          {
            int count = 0;
            TreeNode categoryNode = ConvertFClassMapToTreeNode(nodesForCategory, ref count);
            categoryNode.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
              Resources.TreeNodeCategoryFormat, category.Caption, count);    
            categoryNode.Tag = category;
            topNode.Nodes.Add(categoryNode);

            nodesForCategory.Clear();
          }
        }

        // Without categories, the map has collected the containers of every category, so a single
        // class-grouped tree becomes the root and takes the root caption.
        if (!Data.ShowCategories)
        {
          int count = 0;
          topNode = ConvertFClassMapToTreeNode(nodesForCategory, ref count);
          topNode.Text = Data.RootNodeText;

          nodesForCategory.Clear();
        }

        TreeView.Nodes.Add(topNode);
        if (TreeView.Nodes.Count > 0)
        {
          TreeView.SelectedNode = topNode;
        }

        topNode.Expand();
      }
      finally
      {
        // EndUpdate runs in finally so the view is released even if building fails.
        TreeView.EndUpdate();
      }
    }

    /// <summary>
    /// Zooms to the node's features on each selection when zoom-on-click is on; a null node is
    /// ignored.
    /// </summary>
    public override void NodeSelected(TreeNode treeNode)
    {
      if (treeNode == null)
      {
        return;
      }

      if (ZoomOnClick)
      {
        ZoomTo(treeNode);
      }

    }

    private void OpenGenericDialog(TreeNode treeNode)
    {
      if (treeNode == null)
      {
        throw new ArgumentNullException("treeNode");
      }

      // The generic dialog receives all features under the node, whether or not they have
      // geometry.
      ICollection<UtilityFeature> featureCollection = GetFeaturesForTreeNode(treeNode, false);

      if (featureCollection.Count > 0)
      {
        Document.OpenGenericDialog(featureCollection);
      }
    }

    public override void PerformDoubleClick(TreeNode treeNode)
    {
      if (treeNode == null)
      {
        throw new ArgumentNullException("treeNode");
      }

      // A double click opens the generic dialog only when that behaviour is switched on.
      if (OpenGenericDialogOnDoubleClick)
      {
        OpenGenericDialog(treeNode);
      }
    }

    private void Unhighlight(TreeNode treeNode)
    {
      if (!Document.Map.IsValid((MapLogic.Members)MapLogic.Members.UnhighlightFeatures))
      {
        return;
      }

      if (!CheckConnectedToMap())
      {
        return;
      }

      // Clears every highlighted feature on the map, not just those under the node, after the same
      // map checks that highlighting uses.
      Document.Map.UnhighlightFeatures();
    }
    private void ZoomTo(TreeNode treeNode)
    {
      if (treeNode == null)
      {
        throw new ArgumentNullException("treeNode");
      }

      if (!CheckConnectedToMap())
      {
        return;
      }

      // Zooms only to features with geometry; nothing happens when there are none.
      ICollection<UtilityFeature> featureCollection = GetFeaturesForTreeNode(treeNode, true);

      if (featureCollection.Count > 0)
      {
        Document.ZoomToFeatures(featureCollection);
      }
    }

    /// <summary>
    /// Builds a detached root with one child per feature class and one leaf per non-empty container
    /// below it, and adds the number of leaves to count; the caller sets the root's text.
    /// </summary>
    protected TreeNode ConvertFClassMapToTreeNode(
      MultiHashMap<FeatureClass, UtilityFeatureExplorerContainer, List<UtilityFeatureExplorerContainer>> fClassIdToFeature, 
      ref int count)
    {
      TreeNode rootNode = new TreeNode();

      foreach (FeatureClass featureClass in fClassIdToFeature.Keys)
      {
        TreeNode fClassNode = new TreeNode();
        fClassNode.Tag = featureClass;
        fClassNode.Text = featureClass.Caption;

        foreach (UtilityFeatureExplorerContainer featureContainer in fClassIdToFeature[featureClass])
        {
          string nodeText = null;
          List<UtilityFeature> features = featureContainer.UtilityFeatures;

          if (features.Count > 0)
          {
            // Leaf text comes from the first feature only. When a description attribute name is
            // set and its value is not null, the format gets placeholders built from the primary
            // key and attribute names, such as "{ID}" and "{NAME}", which GetStringForUser fills
            // in. Otherwise the feature's default text is used, or the geometry feature's text
            // when there is no attribute feature.
            if (features[0].AttrFeature != null)
            {
              if (featureContainer.DescriptionAttrName != null)
              {
                Attribute attribute = features[0].AttrFeature.Attributes[featureContainer.DescriptionAttrName];
                if(attribute != null && !attribute.IsDBNull)
                {
                  string stringForUserFormat = string.Format(Resources.TreeNodeFeatureFormat,
                    "{" + features[0].AttrFeature.Attributes.PrimaryKey.Name + "}",
                    "{" + attribute.Name + "}");
                  features[0].AttrFeature.GetStringForUser(stringForUserFormat, out nodeText);
                }
              }

              if (nodeText == null)
              {
                nodeText = features[0].AttrFeature.GetStringForUser();
              }
            }
            else 
            {
              nodeText = features[0].GeomFeature.GetStringForUser();
            }

            TreeNode treeNode = new TreeNode();
            treeNode.Text = nodeText;
            // The leaf's Tag is the container's own feature list, and GetFeaturesForTreeNodeRec
            // and UpdateFeatureCount recognise leaves by that type.
            treeNode.Tag = features;
            treeNode.ToolTipText = featureContainer.ToolTipText;
            fClassNode.Nodes.Add(treeNode);
          }
        }

        // The caption count is the number of leaves, not of features; for example, three leaves
        // under Pipe give the caption format the values Pipe and 3.
        fClassNode.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
              Resources.TreeNodeFeatureClassFormat, featureClass.Caption, fClassNode.Nodes.Count);
        count += fClassNode.Nodes.Count;

        rootNode.Nodes.Add(fClassNode);
      }

      return rootNode;
    }

    /// <summary>
    /// Walks the subtree bottom-up: each leaf counts as one, and class and category nodes rewrite
    /// their captions with the total of leaves below them. For example, a category with class nodes
    /// of 2 and 3 leaves shows 2, 3 and 5; nodes with other tags only pass the sum upward.
    /// </summary>
    public override int UpdateFeatureCount(TreeNode treeNode)
    {
      int count = 0;
      foreach (TreeNode child in treeNode.Nodes)
      {
        count += UpdateFeatureCount(child);
      }

      if (treeNode.Tag is List<UtilityFeature>)
      {
        count++;
      }
      else if (treeNode.Tag is FeatureClass)
      {
        FeatureClass fClass = treeNode.Tag as FeatureClass;
        treeNode.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
          Resources.TreeNodeFeatureClassFormat, fClass.Caption, count);
      }
      else if (treeNode.Tag is UtilityFeatureExplorerCategory)
      {
        UtilityFeatureExplorerCategory category = treeNode.Tag as UtilityFeatureExplorerCategory;
        treeNode.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture,
          Resources.TreeNodeCategoryFormat, category.Caption, count);
      }

      return count;
    }

    /// <summary>
    /// Collects the features under the node into a map keyed by FID, so a feature reached through
    /// several leaves is returned once.
    /// </summary>
    private ICollection<UtilityFeature> GetFeaturesForTreeNode(TreeNode treeNode, bool onlyGeometryFeatures)
    {
      HashMap<long, UtilityFeature> featureMap = new HashMap<long, UtilityFeature>();
      GetFeaturesForTreeNodeRec(treeNode, featureMap, onlyGeometryFeatures);
      return featureMap.Values;
    }

    private void GetFeaturesForTreeNodeRec(TreeNode treeNode, HashMap<long, UtilityFeature> resultHashMap, 
      bool onlyGeometryFeatures)
    {
      List<UtilityFeature> features = treeNode.Tag as List<UtilityFeature>;
      if (features != null && features.Count > 0)
      {
        foreach (UtilityFeature feature in features)
        {
          // When onlyGeometryFeatures is set, features that lack a geometry feature or its
          // geometry are skipped.
          if (!onlyGeometryFeatures || (feature.GeomFeature != null && feature.GeomFeature.Geometry != null))
          {
            // The key is the geometry FID, or the attribute FID when there is no geometry feature.
            resultHashMap.Put(feature.GeomFeature != null ? feature.GeomFeature.FID : feature.AttrFeature.FID, feature);
          }
        }
      }
      
      // Recurses into every child, so a class or category node yields all the features in its
      // leaves.
      foreach (TreeNode child in treeNode.Nodes)
      {
        GetFeaturesForTreeNodeRec(child, resultHashMap, onlyGeometryFeatures);
      }
    }

    /// <summary>
    /// Accepts only a TreeNode; null or any other type throws ArgumentNullException.
    /// </summary>
    ICollection<UtilityFeature> IUtilityFeatureController.GetFeaturesForTreeNode(object treeNode, bool onlyGeometryFeatures)
    {
      TreeNode tNode = treeNode as TreeNode;
      if (tNode == null)
      {
        throw new ArgumentNullException("treeNode");
      }

      return GetFeaturesForTreeNode(tNode, onlyGeometryFeatures);
    }
  }
}
