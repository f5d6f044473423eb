/*
 * Wraps a List<MatrixRow> behind IList<MatrixRow>, passing every member straight to it. Rows
 * therefore keep insertion order, duplicates and nulls are accepted, and bad indexes raise List's
 * own exceptions. MatrixRow.Index relies on IndexOf, and MatrixWeb relies on Insert to put the
 * header row first.
 */
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
  public class MatrixRowCollection : IList<MatrixRow>
  {
    #region Fields

    private readonly List<MatrixRow> rows;

    #endregion Fields

    #region Constructor

    public MatrixRowCollection()
    {
      rows = new List<MatrixRow>();
    }

    #endregion Constructor

    #region IList<MatrixRow> Members

    public int IndexOf(MatrixRow item)
    {
      // Returns -1 for a row that is not in the collection, and the first position for a
      // duplicate.
      return rows.IndexOf(item);
    }

    public void Insert(int index, MatrixRow item)
    {
      rows.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
      rows.RemoveAt(index);
    }

    public MatrixRow this[int index]
    {
      get
      {
        return rows[index];
      }

      set
      {
        rows[index] = value;
      }
    }

    #endregion

    #region ICollection<MatrixRow> Members

    public void Add(MatrixRow item)
    {
      rows.Add(item);
    }

    public void Clear()
    {
      rows.Clear();
    }

    public bool Contains(MatrixRow item)
    {
      return rows.Contains(item);
    }

    public void CopyTo(MatrixRow[] array, int arrayIndex)
    {
      rows.CopyTo(array, arrayIndex);
    }

    public int Count
    {
      get
      {
        return rows.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        // Always writable.
        return false;
      }
    }

    public bool Remove(MatrixRow item)
    {
      return rows.Remove(item);
    }

    #endregion

    #region IEnumerable<MatrixRow> Members

    public IEnumerator<MatrixRow> GetEnumerator()
    {
      return rows.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return rows.GetEnumerator();
    }

    #endregion
  }
}
