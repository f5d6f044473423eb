/*
 * Groups a collection of items under an optional caption and tooltip. The collection given to a
 * constructor is kept by reference, so later changes the caller makes to it appear through
 * NodeList. The caption-only constructor starts from a new empty list.
 */
using System;
using System.Collections.Generic;
namespace Autodesk.Map.IM.JobManager.ConflictManager.Data
{
  internal class ConflictExplorerCategory<T>
  {
    private ICollection<T> _nodeList;
    private string _caption;
    private System.String _toolTipText;

    internal ConflictExplorerCategory(string caption) :
      this(new List<T>(), caption)
    {
    }

    internal ConflictExplorerCategory(ICollection<T> featureList) :
      this(featureList, null)
    {
    }

    /// <summary>
    /// A null list is rejected here, so NodeList is never null for any instance.
    /// </summary>
    internal ConflictExplorerCategory(ICollection<T> nodeList, string caption)
    {
      if (nodeList == null)
      {
        throw new ArgumentNullException("featureList");
      }
      _nodeList = nodeList;
      _caption = caption;
    }

    internal ICollection<T> NodeList
    {
      get { return _nodeList; }
    }

    internal string Caption
    {
      get { return _caption; }
      set { _caption = value; }
    }

    internal string ToolTipText
    {
      get { return _toolTipText; }
      set { _toolTipText = value; }
    }
  }
}
