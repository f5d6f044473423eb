/*
 * Holds the input for a conflict explorer view: either a single conflict feature or a list of
 * categories, plus root node text and a flag for showing categories. The feature constructors
 * leave the category list empty. The list constructors leave the feature null. The list
 * constructors copy the caller's items into an internal list, so later changes to that collection
 * are not seen here.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.JobManager.ConflictManager.Data
{
  internal class ConflictExplorerData<T>
  {
    private bool _showCategories;
    private string _rootNodeText;
    /// <summary>
    /// Initialized at declaration so every constructor, including the feature-based ones, leaves
    /// CategoryList non-null and empty unless items are added.
    /// </summary>
    private List<T> _categoryList = new List<T>();
    private JobConflictFeature _conflictFeature;

    internal ConflictExplorerData(JobConflictFeature conflictFeature)
    {
      // The cast to object makes this a plain reference null check that skips any == operator
      // overload on the feature type.
      if ((object)conflictFeature == null)
      {
        throw new ArgumentException();
      }
      _conflictFeature = conflictFeature;
    }

    internal ConflictExplorerData(JobConflictFeature conflictFeature, bool showCategories) :
      this(conflictFeature)
    {
      _showCategories = showCategories;
    }

    internal ConflictExplorerData(ICollection<T> categoryList)
    {
      if (categoryList == null)
      {
        throw new ArgumentNullException("categoryList");
      }
      // Copies the items, so adding to or clearing the caller's collection afterwards does not
      // change this instance.
      _categoryList.AddRange(categoryList);
    }

    internal ConflictExplorerData(bool showCategories, ICollection<T> categoryList) :
      this(categoryList)
    {
      _showCategories = showCategories;
    }

    internal string RootNodeText
    {
      get { return _rootNodeText; }
      set { _rootNodeText = value; }
    }

    internal JobConflictFeature JobConflictFeature
    {
      get { return _conflictFeature; }
    }

    internal bool ShowCategories
    {
      get { return _showCategories; }
      set { _showCategories = value; }
    }

    internal ICollection<T> CategoryList
    {
      // Returns the internal list itself, so callers can add or remove categories after
      // construction.
      get { return _categoryList; }
    }
  }
}
