using JetBrains.Annotations;
using Autodesk.IndustryModelEditor.Properties;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Update.Xml;
using System;


namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
  /// <summary>
  ///   Holds multiple <see cref="UtilityModelTreeNode" />s that represents all the utilitymodels of this UpdatePackage.
  /// </summary>
  [Serializable]
  public class UtilityModelsTreeNode : GenericCollectionTreeNode<UtilityModelNode, UtilityModelTreeNode>
  {
    /// <summary>
    ///   Creates a new instance of this class that represents the given <paramref name="utilityNodes" />.
    /// </summary>
    /// <param name="utilityNodes">
    ///   The values to wrap.
    /// </param>
    /// <param name="itemFilter"> filter for items </param>
    public UtilityModelsTreeNode([NotNull] ObservableCollection<UtilityModelNode> utilityNodes, [NotNull] Func<object, bool> itemFilter)
      : base(utilityNodes, itemFilter, Resources.RepresentationOfUtilityModels, Map.IM.ImageResources.Desktop.IconNames.Models
)
    {
    }

    /// <summary>
    ///   Gets the sort order for <see cref="T:System.Windows.Forms.TreeView" /> drawing operations.
    /// </summary>
    public override int HierarchicalSortOrder
    {
      // 40 sorts the utility-model list after entries with lower sort orders, such as versions at
      // 0.
      get { return 40; }
    }

    /// <summary>
    ///   The UtilityModel Nodes.
    /// </summary>
    [NotNull]
    public ObservableCollection<UtilityModelNode> UtilityNodes
    {
      // The cast assumes the wrapped object is the collection passed to the constructor.
      get { return (ObservableCollection<UtilityModelNode>)Object; }
    }

    /// <summary>
    ///   Creates a new <see cref="UtilityModelTreeNode" /> for the passed <paramref name="node" />.
    /// </summary>
    /// <returns>
    ///   The new <see cref="UtilityModelTreeNode" />
    /// </returns>
    protected override UtilityModelTreeNode CreateNewTreeNode(UtilityModelNode node)
    {
      // Each child shares this list's filter, so the same items stay hidden throughout the
      // subtree.
      return new UtilityModelTreeNode(node, ItemFilter);
    }

    [TreeNodeMenuItem("CreateUtilityModel", nameof(Resources.MenuItemCreateUtilityModel),
                      MenuItemGroup.New,
                      DisplayIndex = 80,
                      ShortCutKeys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.U)]
    [UsedImplicitly]
    public void AddUtilityModel([NotNull] object sender, [NotNull] MenuItemEventArgs args)
    {
      // This menu item stays enabled; the enable-status pass returns without changing anything.
      if (args.DeclareEnableStatus)
        return;

      var newNode = new UtilityModelNode();
      // The model is given its validating defaults before it is added, so listeners on the
      // collection never see an uninitialised model.
      newNode.InitWithValidatingValues();
      // The child tree node comes from CreateNewTreeNode, not from this method.
      Collection.Add(newNode);
    }
  }
}
