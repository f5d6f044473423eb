/*
 * Holds a matrix's columns as a plain list in insertion order, with extra lookup by name. Unlike
 * the cell collection, adding or inserting does not re-sort by DisplayIndex, so column indexes
 * stay where they were placed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Autodesk.Map.IM.Forms.UserControls.GridView;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixColumnCollection : IList<ITBGridColumn>, ITBGridViewColumnCollection
  {
    #region Constructor
    public MatrixColumnCollection()
    {
      columns = new List<ITBGridColumn>();
    }
    #endregion Constructor

    /// <summary>
    /// MatrixColumn.Index uses this, so a column's index is its list position and is -1 when it is
    /// not in the list.
    /// </summary>
    public int IndexOf(ITBGridColumn item)
    {
      return columns.IndexOf(item);
    }

    public void Insert(int index, ITBGridColumn item)
    {
      columns.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
      columns.RemoveAt(index);
    }

    public void Add(ITBGridColumn item)
    {
      columns.Add(item);
    }

    public void Clear()
    {
      columns.Clear();
    }

    public bool Contains(ITBGridColumn item)
    {
      return columns.Contains(item);
    }

    public void CopyTo(ITBGridColumn[] array, int arrayIndex)
    {
      columns.CopyTo(array, arrayIndex);
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public bool Remove(ITBGridColumn item)
    {
      return columns.Remove(item);
    }

    public IEnumerator<ITBGridColumn> GetEnumerator()
    {
      return columns.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return columns.GetEnumerator();
    }

    /// <summary>
    /// Linear search with exact, case-sensitive comparison of Name.
    /// </summary>
    public bool Contains(string columnName)
    {
      foreach (ITBGridColumn col in this.columns)
      {
        if (columnName == col.Name)
        {
          return true;
        }
      }
      return false;
    }

    public int Count
    {
      get
      {
        return columns.Count;
      }
    }

    /// <summary>
    /// Returns the first column whose name matches, or null when none does; with duplicate names,
    /// the later ones can't be reached this way.
    /// </summary>
    public ITBGridColumn this[string columnName]
    {
      get
      {
        foreach (ITBGridColumn col in this.columns)
        {
          if (columnName == col.Name)
          {
            return col;
          }
        }
        return null;
      }
    }

    public ITBGridColumn this[int index]
    {
      get
      {
        return columns[index];
      }
      set
      {
        columns[index] = value;
      }
    }

    private readonly List<ITBGridColumn> columns;

  }
}
