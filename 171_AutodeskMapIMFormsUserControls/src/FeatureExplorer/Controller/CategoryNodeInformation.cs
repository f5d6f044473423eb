#region Imports

using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;

#endregion

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller
{
  /// <summary>
  /// INodeInformation for category elements.
  /// </summary>
  public class CategoryNodeInformation : NodeInformation
  {
    #region Types

    /// <summary>
    /// How categories are displayed in the ECTreeControl.
    /// </summary>
    public enum CountDisplayType
    {
      /// <summary>
      /// No child count is displayed.
      /// </summary>
      None,

      /// <summary>
      /// The child count is displayed.
      /// </summary>
      Children,

      /// <summary>
      /// The count of FcFidPair's recursively of descendant nodes is displayed.
      /// </summary>
      FcFidPairs
    }

    #endregion

    private readonly string caption;
    private readonly string imageName;
    private List<INodeInformation> subnodes;

    private bool disableHighlightZoom;
    private CountDisplayType countDisplay;

    #region Constructors

    /// <summary>
    /// Creates a new <c>CategoryNodeInformation</c>.
    /// </summary>
    /// <param name="caption">The caption of the category (can be <c>null</c>).</param>
    [DelegationMethod]
    public CategoryNodeInformation([CanBeNull] string caption) : this(caption, null, false)
    {
    }

    /// <summary>
    /// Creates a new <c>CategoryNodeInformation</c>.
    /// </summary>
    /// <param name="caption">The caption of the category (can be <c>null</c>).</param>
    /// <param name="disableHighlightZoom">Highlight zoom is disabled. Description at <see cref="FeatureExplorerBaseAction.DisableHighlightZoom"/>.</param>
    [DelegationMethod]
    public CategoryNodeInformation([CanBeNull] string caption, bool disableHighlightZoom) : this(caption, null, disableHighlightZoom)
    {
    }

    /// <summary>
    /// Creates a new <c>CategoryNodeInformation</c>.
    /// </summary>
    /// <param name="caption">The caption of the category (can be <c>null</c>).</param>
    /// <param name="imageName">The image name of the image resource to be associated (can be <c>null</c>).</param>
    [DelegationMethod]
    public CategoryNodeInformation([CanBeNull] string caption, [CanBeNull] string imageName) : this(caption, imageName, false)
    {
    }

    /// <summary>
    /// Creates a new <c>CategoryNodeInformation</c>.
    /// </summary>
    /// <param name="caption">The caption of the category (can be <c>null</c>).</param>
    /// <param name="imageName">The image name of the image resource to be associated (can be <c>null</c>).</param>
    /// <param name="disableHighlightZoom">Highlight zoom is disabled. Description at <see cref="FeatureExplorerBaseAction.DisableHighlightZoom"/></param>
    public CategoryNodeInformation([CanBeNull] string caption, [CanBeNull] string imageName, bool disableHighlightZoom)
    {
      this.caption = caption;
      this.imageName = imageName;

      this.disableHighlightZoom = disableHighlightZoom;
    }

    #endregion

    /// <summary>
    /// If <see langword="true"/> this category will be
    /// skipped by highlight and zoom operation.
    /// </summary>
    public bool DisableHighlightZoom
    {
      get
      {
        return disableHighlightZoom;
      }
      set
      {
        disableHighlightZoom = value;
      }
    }

    /// <summary>
    /// How categories are displayed in the ECTreeControl.
    /// </summary>
    public CountDisplayType CountDisplay
    {
      get
      {
        return countDisplay;
      }
      set
      {
        // Rejects casted integers outside the enum so that Text never reaches its default branch
        // for a value set here.
        if (!Enum.IsDefined(typeof(CountDisplayType), value))
          throw new ArgumentOutOfRangeException("value");
        countDisplay = value;
      }
    }

    #region Properties

    /// <summary>
    /// Returns the caption of the category.
    /// </summary>
    [CanBeNull]
    protected virtual string Caption
    {
      get
      {
        return caption;
      }
    }

    #endregion

    #region INodeInformation members

    /// <summary>
    /// Returns the name of the image resource associated to this element (can be <c>null</c>).
    /// </summary>
    public override string ImageName
    {
      get
      {
        return imageName;
      }
    }

    /// <summary>
    /// Returns the text to be displayed in the tree control.
    /// </summary>
    public override string Text
    {
      get
      {
        int? countToDisplay;
        switch ( countDisplay )
        {
          case CountDisplayType.Children:
            // Counts only the direct subnodes, not deeper descendants; a category with no subnodes
            // list shows 0 rather than no count.
            countToDisplay = HasSubnodes ? GetSubnodes().Count : 0;
            break;

          case CountDisplayType.FcFidPairs:
            // Collects the pairs of every descendant on each read of Text, so the cost grows with
            // the subtree size; null feature pairs are not counted.
            List<FcFidPair> list = new List<FcFidPair>();
            GetFcFidPairs(list);
            countToDisplay = list.Count;
            break;

          case CountDisplayType.None:
            countToDisplay = null;
            break;

          default:
            // Reached only if the enum gains a member that this switch does not handle, because
            // the setter rejects undefined values.
            throw new NotImplementedException();
        }

        // Example: caption "Roads" with three children is formatted through the resource format,
        // while None returns the caption unchanged.
        if (countToDisplay.HasValue)
          return string.Format(Properties.Resources.TreeNodeCategoryFormat,
                               Caption, countToDisplay.Value);

        return Caption;
      }
    }

    /// <summary>
    /// Returns the caption to be used as key.
    /// </summary>
    public override object Key
    {
      get
      {
        // Siblings are matched by this key when the tree is rebuilt, so two sibling categories
        // with the same caption cannot be told apart when expanded and selected state is restored.
        return Caption;
      }
    }

    /// <summary>
    /// Returns <c>true</c> if and only if this element has subnodes.
    /// </summary>
    public override bool HasSubnodes
    {
      get
      {

        // Reading this never creates the list, unlike GetSubnodes, which allocates on first call.
        return (subnodes != null) && (subnodes.Count > 0);
      }
    }

    /// <summary>
    /// Returns the subnodes.
    /// </summary>
    public override IList<INodeInformation> GetSubnodes()
    {
      // Creates the list lazily so callers can add subnodes through the returned list.
      return subnodes ?? (subnodes = new List<INodeInformation>());
    }

    /// <summary>
    /// Adds all <see cref="FcFidPair"/> to the list that this element represents.
    /// </summary>
    public override void GetFcFidPairs(IList<FcFidPair> list)
    {
      if (subnodes != null)
      {
        for (int i = 0; i < subnodes.Count; i++)
        {
          subnodes[i].GetFcFidPairs(list);
        }
      }
    }

    /// <summary>
    /// Calculates the size of the element.
    /// </summary>
    public override Amount GetAmountOfFeatures()
    {
      // Stops as soon as two features are seen: one OneFeature child plus another gives
      // MultipleFeatures without visiting the rest.
      Amount amount = Amount.NoFeatures;
      if (subnodes != null)
      {
        for (int i = 0; i < subnodes.Count; i++)
        {
          switch (subnodes[i].GetAmountOfFeatures())
          {
            case Amount.OneFeature:
              if (amount == Amount.NoFeatures)
                amount = Amount.OneFeature;
              else
                return Amount.MultipleFeatures;
              break;

            case Amount.MultipleFeatures:
              return Amount.MultipleFeatures;
          }
        }
      }
      return amount;
    }

    /// <summary>
    /// Adds all <see cref="FcFidPair"/> considered by highlight and zoom operations
    /// to the list that this element represents.
    /// </summary>
    public override void GetFcFidPairsForHighlightOrZoom(IList<FcFidPair> list)
    {
      // When disabled, the whole subtree is skipped, even children that would allow highlight and
      // zoom themselves.
      if (!disableHighlightZoom && (subnodes != null))
      {
        for (int i = 0; i < subnodes.Count; i++)
        {
          subnodes[i].GetFcFidPairsForHighlightOrZoom(list);
        }
      }
    }

    /// <summary>
    /// Calculates the size of the element for highlight and zoom operations.
    /// </summary>
    public override Amount GetAmountOfFeaturesForHighlightOrZoom()
    {
      Amount amount = Amount.NoFeatures;
      // Follows the same rule as GetFcFidPairsForHighlightOrZoom, so the amount matches the list
      // that highlight or zoom would receive.
      if (!disableHighlightZoom && (subnodes != null))
      {
        for (int i = 0; i < subnodes.Count; i++)
        {
          switch (subnodes[i].GetAmountOfFeaturesForHighlightOrZoom())
          {
            case Amount.OneFeature:
              if (amount == Amount.NoFeatures)
                amount = Amount.OneFeature;
              else
                return Amount.MultipleFeatures;
              break;

            case Amount.MultipleFeatures:
              return Amount.MultipleFeatures;
          }
        }
      }
      return amount;
    }

    #endregion
  }
}
