/*
 * Keeps an in-memory list of DomainEntry objects for one domain in step with that domain's table.
 * Loading reads every row, while Insert, Remove and Clear write to the database first and change
 * the list only after the table call succeeds. The Add overloads funnel into Insert at the end of
 * the list, and the non-generic IList members cast their argument and forward to the typed ones.
 * Lookups by ID scan the list linearly, and sorting reorders only the in-memory list.
 */
using System;
using System.Collections;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data
{
  public class DomainEntries : IList
  {
    #region private Members
    private TBConnection _connection;
    private Domain _domain;

    private ArrayList _domainEntries;
    #endregion

    #region constructor
    internal DomainEntries(TBConnection connection, Domain domain)
    {
      _domainEntries = new ArrayList();

      _connection = connection;
      _domain = domain;
    }
    #endregion

    public void LoadDomainEntries()
    {
      // Clearing first makes a reload replace the list instead of appending duplicates.
      _domainEntries.Clear();

      if (_domain != null)
      {
        try
        {
          // Each row becomes one entry, kept in the order the table returns the rows.
          foreach (Row dr in _domain.Table.GetRows(null, "ID"))
          {
            DomainEntry aDomainEntry = new DomainEntry(_domain, dr);
            _domainEntries.Add(aDomainEntry);
          }
        }
        catch (TableNotFoundException exception)
        {
          String message;
          // A missing table seen by a guest user without select privilege is reported as a
          // privilege problem; in every other case the original exception is rethrown with its
          // stack intact.
          if (_connection.IsGuestUser && (_domain.Table.IsDatabaseOperationAllowed(PrivilegeType.Select, out message) == false))
          {
            throw new DomainInsufficientPrivilegesException(exception, _domain,
                                                            new[] { PrivilegeType.Select });
          }
          
          throw;
        }
      }
    }

    #region IEnumerable Interface
    public IEnumerator GetEnumerator()
    {
      return _domainEntries.GetEnumerator();
    }
    #endregion

    #region IList Interface

    #region RemoveAt (Index)
    void IList.RemoveAt(Int32 index)
    {
      RemoveAt(index);
    }

    public void RemoveAt(Int32 index)
    {
      // Deletes the entry's row from the database as well as from the list.
      Remove(this[index]);
    }
    #endregion

    #region Insert (Index, DomainEntry)
    void IList.Insert(Int32 index, Object value)
    {
      Insert(index, value as DomainEntry);
    }

    public Boolean Insert(Int32 index, DomainEntry domainEntry)
    {
      // Without a domain there is no table to write to, so nothing is inserted.
      if (_domain == null)
      {
        return false;
      }

      // The table may hand back a different row object through the ref parameter; the entry is
      // reset to it so its values match what was stored.
      Row dr = domainEntry.Row;
      if (_domain.Table.InsertRow(ref dr))
      {
        domainEntry.Reset(dr);
        _domainEntries.Insert(index, domainEntry);
        return true;
      }
      return false;
    }
    #endregion

    #region Remove (DomainEntry)
    void IList.Remove(Object value)
    {
      Remove(value as DomainEntry);
    }

    public void Remove(DomainEntry domainEntry)
    {
      // A failed delete leaves the list unchanged and throws, naming the entry's value.
      if (_domain.Table.DeleteRow(domainEntry.Row))
      {
        _domainEntries.Remove(domainEntry);
      }
      else
      {
        throw new DomainNotFoundException(domainEntry.Value);
      }
    }
    #endregion

    #region Contains (Index, Id, DomainEntry)
    Boolean IList.Contains(Object value)
    {
      return Contains(value as DomainEntry);
    }

    public Boolean Contains(DomainEntry domainEntry)
    {
      return _domainEntries.Contains(domainEntry);
    }

    public Boolean Contains(Int64 ID)
    {
      // A missing ID makes this[ID] return null, so the result is false.
      return Contains(this[ID]);
    }
    #endregion

    #region IndexOf (DomainEntry)
    Int32 IList.IndexOf(Object value)
    {
      return IndexOf(value as DomainEntry);
    }

    public Int32 IndexOf(DomainEntry domainEntry)
    {
      return _domainEntries.IndexOf(domainEntry);
    }

    public Int32 IndexOf(Int64 id)
    {
      // Linear scan comparing IDs; returns -1 when no entry has the ID.
      for (Int32 index = 0; index < _domainEntries.Count; index++)
      {
        DomainEntry aDomainEntry = (DomainEntry)this[index];
        if (aDomainEntry.ID == id)
        {
          return index;
        }
      }
      return -1;
    }
    #endregion

    Int32 IList.Add(Object value)
    {
      return Add(value as DomainEntry);
    }


    #region Add (DomainEntry, String Value, String Commentary, Boolean Active)
    public Int32 Add(DomainEntry domainEntry)
    {
      // Returns -1 when the insert fails, otherwise the count after insertion, e.g. 3 when a
      // two-entry list gains an entry that now sits at index 2.
      if (!Insert(this.Count, domainEntry))
      {
        return -1;
      }
      return this.Count;
    }

    public DomainEntry Add(String val, String commentary, Boolean active)
    {
      // The entry takes its ID from the table's next key before it is inserted.
      DomainEntry aEntry = new DomainEntry(_domain, val, commentary, active);
      if (Add(aEntry) != -1)
      {
        return aEntry;
      }
      // Null signals that the database insert failed.
      return null;
    }
    #endregion

    #region Clear
    public void Clear()
    {
      // Walks backwards so that removing an entry does not shift the indexes still to be visited;
      // each step deletes a row, and a failed delete throws after the earlier rows are already
      // gone.
      for (Int32 index = this.Count - 1; index >= 0; index--)
      {
        Remove(this[index]);
      }
    }
    #endregion

    #region IsReadOnly
    public Boolean IsReadOnly
    {
      get
      {
        return false;
      }
    }
    #endregion

    #region Indexer
    Object IList.this[Int32 index]
    {
      get
      {
        return this[index];
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    public DomainEntry this[Int32 index]
    {
      get
      {
        // Out-of-range indexes, including the -1 from IndexOf(Int64), yield null instead of
        // throwing.
        if (index >= Count || index < 0)
        {
          return null;
        }
        return (DomainEntry)_domainEntries[index];
      }
    }

    public DomainEntry this[Int64 id]
    {
      get
      {
        return this[IndexOf(id)];
      }
    }
    #endregion

    #region IsFixedSize
    public Boolean IsFixedSize
    {
      get
      {
        return false;
      }
    }
    #endregion

    #region CopyTo
    public void CopyTo(Array array, Int32 index)
    {
      throw new NotSupportedException();
    }
    #endregion

    #region IsSynchronized
    public Boolean IsSynchronized
    {
      get
      {
        throw new NotSupportedException();
      }
    }
    #endregion

    #region Count
    public Int32 Count
    {
      get
      {
        return _domainEntries.Count;
      }
    }
    #endregion

    #region SyncRoot
    public Object SyncRoot
    {
      get
      {
        return _domainEntries.SyncRoot;
      }
    }
    #endregion

    public void Sort(IComparer comparer)
    {
      _domainEntries.Sort(comparer);
    }

    public void Sort()
    {
      // Uses DomainEntry.CompareTo: entries with a priority come first in ascending priority, and
      // ties are ordered by value.
      _domainEntries.Sort();
    }

    public void Sort(Int32 index, Int32 count, IComparer comparer)
    {    
      _domainEntries.Sort(index, count, comparer);
    }
    #endregion
  }
}
