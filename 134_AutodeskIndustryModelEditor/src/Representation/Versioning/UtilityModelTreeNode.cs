using JetBrains.Annotations;
using Autodesk.IndustryModelEditor.Properties;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Update.Xml;
using System.Windows.Forms;
using System;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using System.ComponentModel;

namespace Autodesk.IndustryModelEditor.Representation.Versioning
{
  /// <summary>
  /// Represents a single <see cref="UtilityModelNode"/>
  /// </summary>
  [Serializable]
  public class UtilityModelTreeNode : GenericTreeNode<UtilityModelNode>
  {
    /// <summary>
    /// Creates a new instance of this class that represents the given <paramref name="utilityModelNode"/>.
    /// </summary>
    /// <param name="utilityModelNode">
    /// The <see cref="UtilityModelNode"/> this new
    /// tree node represents.
    /// </param>
    /// <param name="itemFilter"> filter for items </param>
    public UtilityModelTreeNode([NotNull] UtilityModelNode utilityModelNode, [NotNull] Func<object, bool> itemFilter)
      : base(utilityModelNode, itemFilter, utilityModelNode.Name)
    {
      // Both the selected and unselected icons use the models icon.
      int imageIndex = ImageListProvider.GetImageIndex(IconNames.Models.ToString());
      SelectedImageIndex = imageIndex;
      ImageIndex = imageIndex;
    }

    /// <summary>
    ///   Gets the sort order for <see cref="T:System.Windows.Forms.TreeView" /> drawing operations.
    /// </summary>
    public override int HierarchicalSortOrder
    {
      // One places a model entry after siblings that sort at 0.
      get { return 1; }
    }

    /// <summary>
    ///   A short text for use in menus in which a single <see cref="ISaveableValueObject" /> is referred too.
    /// </summary>
    /// <value> A short text. </value>
    public override string ShortText
    {
      get { return Item.Name; }
    }

    /// <summary>
    ///   Returns whether this instance of <see cref="UtilityModelNode" /> can paste objects into itself.
    /// </summary>
    /// <returns>
    ///   Always <c>false</c>.
    /// </returns>
    public override bool CanPaste()
    {
      return false;
    }

    /// <summary>
    ///   Pastes objects to this instance <see cref="UtilityModelNode" />.
    /// </summary>
    /// <param name="sender"> The sender that requested this operation. </param>
    /// <param name="args"> Additional arguments </param>
    public override void Paste(object sender, MenuItemEventArgs args)
    {
      throw new InvalidOperationException();
    }

    [TreeNodeMenuItem(
      "DeleteNode", nameof(Resources.MenuItemDelete), MenuItemGroup.Delete, DisplayIndex = 160, ShortCutKeys = System.Windows.Forms.Keys.Delete)]
    [UsedImplicitly]
    public void Delete([NotNull] object sender, [NotNull] MenuItemEventArgs args)
    {
      // Delete is always enabled; the enable-status query returns with no side effect.
      if (args.DeclareEnableStatus)
        return;

      // The model removes itself; this tree node does not touch its parent collection.
      Item.Delete();
    }

    protected override void OnPropertyChanged([NotNull] PropertyChangedEventArgs e)
    {
      // Only a Name change refreshes the displayed text, because the label is the model's name;
      // other property changes leave the text as it is.
      if (e.PropertyName == nameof(Name))
        Text = ShortText;

      // Calling the base handler after the text is updated means its handlers see the new label.
      base.OnPropertyChanged(e);
    }
  }
}
