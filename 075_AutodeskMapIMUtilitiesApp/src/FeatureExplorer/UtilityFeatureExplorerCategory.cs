using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Utilities.App.FeatureExplorer
{
  /// <summary>
  /// Represents a category for the Utility Feature Explorer.<br/>
  /// If this is set for the UFE, the features will be grouped by their associated categories.
  /// Within one category the feature will be grouped by their feature classes.
  /// </summary>
  public class UtilityFeatureExplorerCategory
  {
    private readonly ICollection<UtilityFeatureExplorerContainer> _utilityFeatureList;
    private string _caption;
    private string _toolTipText;

    /// <summary>
    /// Starts with an empty list that callers fill through UtilityFeatureList.
    /// </summary>
    public UtilityFeatureExplorerCategory(string caption)
      : this(new List<UtilityFeatureExplorerContainer>(), caption)
    {
    }

    public UtilityFeatureExplorerCategory(ICollection<UtilityFeatureExplorerContainer> utilityFeatureList)
      : this(utilityFeatureList, null)
    {
    }

    /// <summary>
    /// The list is kept by reference, so later changes by the caller show up in the tree on the
    /// next InitTree.
    /// </summary>
    public UtilityFeatureExplorerCategory(ICollection<UtilityFeatureExplorerContainer> utilityFeatureList, string caption)
    {
      if (utilityFeatureList == null)
      {
        throw new ArgumentNullException("utilityFeatureList");
      }

      _utilityFeatureList = utilityFeatureList;
      _caption = caption;
    }

    public ICollection<UtilityFeatureExplorerContainer> UtilityFeatureList
    {
      get
      {
        return _utilityFeatureList;
      }
    }

    public string Caption
    {
      get
      {
        // A null caption reads as an empty string, so the category format in the tree never
        // receives null.
        if (_caption == null)
        {
          return string.Empty;
        }

        return _caption;
      }
      set
      {
        _caption = value;
      }
    }

    /// <summary>
    /// Stored but not read by the controller; only container tooltips reach tree nodes.
    /// </summary>
    public string ToolTipText
    {
      get
      {
        return _toolTipText;
      }
      set
      {
        _toolTipText = value;
      }
    }
  }
}
