/*
 * Keeps Row objects in an ArrayList and exposes them through the non-generic IList, with typed
 * overloads beside each object member. The object-typed Add, Insert and IList indexer setter cast
 * to Row, so a value of another type fails with an InvalidCastException instead of being stored.
 * The class is also its own IComparer, and Sort passes it to the ArrayList so that rows are
 * ordered by table name. ContainsKey is the only lookup by content; it scans every row's primary
 * key in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
  /// <summary>
  /// List of rows for a given table
  /// </summary>
  public class Rows : IList, IComparer
  {
    #region Constructors - Destructors

    public Rows()
    {
      rows = new ArrayList();
    }

    public Rows( Row row )
    {
      rows = new ArrayList();
      rows.Add( row );
    }

    /// <summary>
    /// Fills the internal <see cref="ArrayList"/> by the given parameter
    /// </summary>
    /// <exception cref="ArgumentNullException">Is thrown when the given parameter is null</exception>
    /// <param name="rowItems">Items to initially put into the container</param>
    public Rows( [NotNull] IEnumerable<Row> rowItems )
    {
      if( rowItems == null )
      {
        throw new ArgumentNullException( "rowItems" );
      }

      // An ICollection lets the ArrayList copy all items at once; any other sequence is enumerated
      // and added one row at a time.
      if( rowItems is ICollection )
      {
        rows = new ArrayList( rowItems as ICollection );
      }
      else
      {
        rows = new ArrayList();
        foreach( Row row in rowItems )
        {
          rows.Add( row );
        }
      }
    }

    /// <summary>
    /// Fills the internal <see cref="ArrayList"/> by the given parameter
    /// </summary>
    /// <exception cref="ArgumentNullException">Is thrown when the given parameter is null</exception>
    /// <param name="rowItems">Items to initially put into the container</param>
    public Rows( [NotNull] ICollection<Row> rowItems )
    {
      if( rowItems == null )
      {
        throw new ArgumentNullException( "rowItems" );
      }

      // An ICollection<Row> does not have to implement the non-generic ICollection, so such input
      // is first copied into a List<Row>, which does, before the ArrayList copies it.
      rows = new ArrayList( rowItems as ICollection ?? new List<Row>( rowItems ) );
    }

    #endregion // Constructors - Destructors

    #region Operations

    public void RemoveAt( int index )
    {
      rows.RemoveAt( index );
    }

    public void Insert( int index, object what )
    {
      rows.Insert( index, (Row)what );
    }

    public void Insert( int index, Row what )
    {
      rows.Insert( index, what );
    }

    public void Remove( object what )
    {
      rows.Remove( what );
    }

    public void Remove( Row what )
    {
      rows.Remove( what );
    }

    public bool Contains( object what )
    {
      return rows.Contains( what );
    }

    public bool Contains( Row what )
    {
      return rows.Contains( what );
    }

    /// <summary>
    /// Rows with no primary key, or a null key value, are skipped. The match uses the boxed key's
    /// Equals, so the types must agree: a key stored as a long 5 does not match an int 5.
    /// </summary>
    public bool ContainsKey( object key )
    {
      for( int i = 0; i < rows.Count; i++ )
      {
        Row row = this[ i ];
        if(
          ( row.Attributes.PrimaryKey != null ) &&
          ( row.Attributes.PrimaryKey.Value != null ) &&
          ( row.Attributes.PrimaryKey.Value.Equals( key ) ) )
        {
          return true;
        }
      }

      return false;
    }

    public void Clear()
    {
      rows.Clear();
    }

    public int IndexOf( object value )
    {
      return rows.IndexOf( value );
    }

    public int IndexOf( Row row )
    {
      return rows.IndexOf( row );
    }

    public int Add( object what )
    {
      return rows.Add( (Row)what );
    }

    public int Add( Row what )
    {
      return rows.Add( what );
    }

    #endregion Operations

    #region Properties

    public bool IsReadOnly
    {
      get { return rows.IsReadOnly; }
    }

    object IList.this[ int index ]
    {
      get { return rows[ index ]; }
      set { rows[ index ] = (Row)value; }
    }

    public Row this[ int index ]
    {
      get { return (Row)rows[ index ]; }
      set { rows[ index ] = value; }
    }

    public bool IsFixedSize
    {
      get { return rows.IsFixedSize; }
    }

    public void CopyTo( Array array, int index )
    {
      rows.CopyTo( array, index );
    }

    public void CopyTo( Row[] lpArray, int index )
    {
      rows.CopyTo( lpArray, index );
    }

    public bool IsSynchronized
    {
      get { return rows.IsSynchronized; }
    }

    public int Count
    {
      get { return rows.Count; }
    }

    public object SyncRoot
    {
      get { return rows.SyncRoot; }
    }
    #endregion Properties

    #region IEnumerable Interface

    public System.Collections.IEnumerator GetEnumerator()
    {
      return rows.GetEnumerator();
    }

    #endregion // IEnumerable Interface

    #region IComparer Interface

    /// <summary>
    /// Both null compare as equal, and a null sorts before any row. A non-null argument that is not
    /// a Row throws ArgumentException. Otherwise only the table names are compared, ordinally, so
    /// two rows of the same table compare as 0.
    /// </summary>
    public virtual int Compare( object x, object y )
    {
      if( x == null && y == null )
      {
        return 0;
      }

      Row row_x = x as Row;
      Row row_y = y as Row;
      if( x != null && row_x == null )
      {
        // x not null but not casted to row...inkompatible types
        throw new ArgumentException( "parameter is not null and not of the Row type", "x" );
      }
      if( y != null && row_y == null )
      {
        // y not null but not casted to row...inkompatible types
        throw new ArgumentException( "parameter is not null and not of the Row type", "y" );
      }

      if( x == null )
      {
        return -1;
      }

      if( y == null )
      {
        return 1;
      }

      return String.Compare( row_x.Table.Name, row_y.Table.Name, StringComparison.Ordinal );
    }

    #endregion

    #region Other

    public void AddRange( Rows rowItems )
    {
      if( rowItems == null )
      {
        throw new ArgumentNullException( "rowItems" );
      }

      rows.AddRange( rowItems );
    }

    /// <summary>
    /// ArrayList.Sort is not stable, so rows that share a table name can end up in a different
    /// order relative to each other.
    /// </summary>
    public void Sort()
    {
      rows.Sort( this );
    }

    #endregion

    #region Data

    protected readonly ArrayList rows;
    #endregion Data
  }
}
