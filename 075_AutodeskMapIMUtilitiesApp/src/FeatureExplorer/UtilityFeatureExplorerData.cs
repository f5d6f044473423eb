/*
 * Holds the settings the controller reads when it builds the tree: whether to show a node per
 * category, the root caption, and the categories. With categories off, the containers of all
 * categories are merged into one feature-class grouping under the root caption.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Utilities.App.FeatureExplorer
{
  public class UtilityFeatureExplorerData
  {
    private bool _showCategories;
    private string _rootNodeText;
    private readonly List<UtilityFeatureExplorerCategory> _categoryList = 
      new List<UtilityFeatureExplorerCategory>();

    public UtilityFeatureExplorerData()
    { }
    
    public UtilityFeatureExplorerData(bool showCategories)
    {
      _showCategories = showCategories;
    }

    public UtilityFeatureExplorerData(ICollection<UtilityFeatureExplorerCategory> categoryList)
    {
      if(categoryList == null)
      {
        throw new ArgumentNullException("categoryList");
      }

      // Copies the given categories into this instance's own list, so adding to or removing from
      // the caller's collection later does not change it; the category objects themselves are
      // shared.
      _categoryList.AddRange(categoryList);
    }

    public UtilityFeatureExplorerData(bool showCategories, ICollection<UtilityFeatureExplorerCategory> categoryList): 
      this(categoryList)
    {
      _showCategories = showCategories;
    }

    public string RootNodeText
    {
      get
      {
        return _rootNodeText;
      }
      set
      {
        _rootNodeText = value;
      }
    }

    public bool ShowCategories
    {
      get
      {
        return _showCategories;
      }
      set
      {
        _showCategories = value;
      }
    }
    
    public ICollection<UtilityFeatureExplorerCategory> CategoryList
    {
      get
      {
        return _categoryList;
      }
    }

  }
}
