using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  /// <summary>
  /// A typed collection of matrix cells.
  /// </summary>
  public class MatrixCellCollection : IList<MatrixCell>
  {
    /// <summary>
    /// Kept sorted by column DisplayIndex after every Add or Insert, so a cell's index is its
    /// on-screen position.
    /// </summary>
    private List<MatrixCell> cells;

    public MatrixCellCollection()
    {
      cells = new List<MatrixCell>();
    }

    /// <summary>
    /// Nulls sort first. The subtraction could overflow only for extreme DisplayIndex values; with
    /// the default of -1, unset columns come before those with an index set.
    /// </summary>
    static int CompareByDisplayIndex(MatrixCell first, MatrixCell second)
    {
      if (first == null)
      {
        if (second == null)
        {
          return 0;
        }
        else
        {
          return -1;
        }
      }
      else
      {
        if (second == null)
        {
          return 1;
        }
        return first.OwningColumn.DisplayIndex - second.OwningColumn.DisplayIndex;
      }
    }

    /// <summary>
    /// Sorts the cells in the collection.
    /// </summary>
    public void Sort()
    {
      cells.Sort(CompareByDisplayIndex);
    }
    /// <summary>
    /// Determines the zero-base index of the specified cell.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public int IndexOf(MatrixCell item)
    {
      return cells.IndexOf(item);
    }

    /// <summary>
    /// Insert a cell at a specified index.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    public void Insert(int index, MatrixCell item)
    {
      // The requested index is only temporary, because the re-sort places the cell by
      // DisplayIndex.
      cells.Insert(index, item);
      cells.Sort(CompareByDisplayIndex);
    }

    /// <summary>
    /// Removes a cell at specified index.
    /// </summary>
    /// <param name="index"></param>
    public void RemoveAt(int index)
    {
      cells.RemoveAt(index);
    }

    /// <summary>
    /// Gets a cell at specified index.
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public MatrixCell this[int index]
    {
      get
      {
        return cells[index];
      }
      set
      {
        // Replacing a cell or removing one does not re-sort. Callers must keep DisplayIndex order
        // themselves or call Sort.
        cells[index] = value;
      }
    }

    /// <summary>
    /// Adds a cell to the collection.
    /// </summary>
    /// <param name="item"></param>
    public void Add(MatrixCell item)
    {
      cells.Add(item);
      cells.Sort(CompareByDisplayIndex);
    }

    /// <summary>
    /// Removes all cells from the collection.
    /// </summary>
    public void Clear()
    {
      cells.Clear();
    }

    /// <summary>
    /// Determines whether the collection contains the specified cell.
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public bool Contains(MatrixCell item)
    {
      return cells.Contains(item);
    }

    public void CopyTo(MatrixCell[] array, int arrayIndex)
    {
      cells.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get
      {
        return cells.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    public bool Remove(MatrixCell item)
    {
      return cells.Remove(item);
    }

    public IEnumerator<MatrixCell> GetEnumerator()
    {
      return cells.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return cells.GetEnumerator();
    }
  }
}
