using System;
using System.Collections;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Data.Sys
{
  /// <summary>
  /// Handles the collection of <see cref="UserGroupWorkspace"/>s associated with the <see cref="SysConnection"/>.
  /// </summary>
  public class UserGroupWorkspaces : IEnumerable, IList
  {
    // Fields
    public const string TABLE_NAME = "TB_USERGROUP_WORKSPACE";
    private SysConnection _connection;
    private DBTable _table;
    private ArrayList _ugws;
    private UserGroup _userGroup;



    internal UserGroupWorkspaces(UserGroup userGroup)
      : this(userGroup.Connection)
    {
      _userGroup = userGroup;
    }



    /// <summary>
    /// Creates a new user group workspace collection for
    /// the asssociated <see cref="SysConnection"/>.
    /// </summary>
    /// <param name="connection">The connection this collection belongs to.</param>
    internal UserGroupWorkspaces(
      SysConnection connection)
    {
      _ugws = new ArrayList();
      _connection = connection;
      _table = new DBTable(_connection, TABLE_NAME);
      _connection.Workspaces.Added += Workspaces_Added;
      _connection.Workspaces.Removed += Workspaces_Removed;
    }

    void Workspaces_Added(object sender, WorkspaceEventArgs e)
    {
      if (_userGroup != null)
      {
        Load();
      }
    }
    void Workspaces_Removed(object sender, WorkspaceEventArgs e)
    {
      if (_userGroup != null)
      {
        Load();
      }
    }
    /// <summary>
    /// Returns the data table.
    /// </summary>
    /// <remarks>This method is used for internal purposes only. 
    /// Accessing the returned data table directly (be it changing it or 
    /// reading from it) is not supported and can lead to UNDEFINED behaviour.</remarks>
    public DBTable Table
    {
      get
      {
        return _table;
      }
    }



    /// <summary>
    /// Reads all <see cref="UserGroupWorkspace"/>s associated with this connection from the 
    /// database into the instance.
    /// </summary>
    /// <remarks>All contained <see cref="UserGroupWorkspace"/>s previously 
    /// in the collection will be discarded.</remarks>
    public void Load()
    {
      _ugws.Clear();

      if (_userGroup != null)
      {
        foreach (UserGroupWorkspace ugw in _connection.UserGroupWorkspaces)
        {
          if (_userGroup.ID == ugw.UserGroupID)
          {
            _ugws.Add(ugw);
          }
        }
      }
      else
      {
        var rows = _table.GetRows();
        foreach (Row row in rows)
        {
          UserGroupWorkspace newUgw = new UserGroupWorkspace(_connection, row);
          _ugws.Add(newUgw);
        }
      }
    }





    /// <summary>
    /// Adds a <see cref="UserGroupWorkspace"/> to the list without doing any 
    /// updates to the database.
    /// </summary>
    internal void AddSimple(UserGroupWorkspace userGroupWorkspace)
    {
      _ugws.Add(userGroupWorkspace);
    }





    #region IEnumerable members

    /// <summary>
    /// Returns an enumerator that can be used to iterate through all 
    /// user group workspace elements in the list.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return _ugws.GetEnumerator();
    }
    #endregion




    #region IList members

		void IList.RemoveAt(int index)
		{
			RemoveAt( index );
		}

		/// <summary>
		/// Removes the user group workspace at index from the list, removing 
		/// it from the database, too.
		/// </summary>
		public void RemoveAt( int index )
		{
			Remove( this[ index ] );
        
		}




    void IList.Insert( int index, object value )
    {
      Insert( index, value as UserGroupWorkspace );
    }

    /// <summary>
    /// Inserts the user group workspace to the list and database at the given index.
    /// </summary>
    public bool Insert(int index, UserGroupWorkspace userGroupWorkspace)
    {
      Row newRow = userGroupWorkspace.Row;

      if (_table.InsertRow(ref newRow))
      {
        userGroupWorkspace.Reset(newRow);

        if (_userGroup != null)
        {
          _connection.UserGroupWorkspaces.Load();
        }

        _ugws.Insert( index, userGroupWorkspace );

        return true;
      }

      return false;
    }




    void IList.Remove(object value)
    {
      Remove(value as UserGroupWorkspace);
    }

    /// <summary>
    /// Removes the spcified user group workspace from both the list and database.
    /// </summary>
    public void Remove(UserGroupWorkspace userGroupWorkspace)
    {
      _table.DeleteRow("ID='" + userGroupWorkspace.ID.ToString() + "'");

      if (_userGroup != null)
      {
        _connection.UserGroupWorkspaces.Load();
      }
      _ugws.Remove(userGroupWorkspace);
    }



    /// <summary>
    /// The specified user group workspace is in the list.
    /// </summary>
    bool IList.Contains(object value)
    {
      return Contains(value as UserGroupWorkspace);
    }

    /// <summary>
    /// The specified user group is in the list.
    /// </summary>
    public bool Contains(UserGroupWorkspace userGroupWorkspace)
    {
      return _ugws.Contains( userGroupWorkspace );
    }

    /// <summary>
    /// The specified user group is in the list.
    /// </summary>
    public bool Contains(Guid ID)
    {
      return Contains(this[ID]);
    }




    /// <summary>
    /// The specified user group workspace is in the list.
    /// </summary>
    public bool Contains(Workspace workspace)
    {
      for (int i = 0; i < _ugws.Count; i++)
      {
        UserGroupWorkspace ugw = this[i];
        if (ugw.WorkspaceID == workspace.ID)
        {
          return true;
        }
      }

      return false;
    }



    /// <summary>
    /// Returns index of the specified user group in the list or -1 if it
    /// is not contained.
    /// </summary>
    int IList.IndexOf(object value)
    {
      return IndexOf(value as UserGroupWorkspace);
    }

    /// <summary>
    /// Returns index of the specified user group in the list or -1 if it
    /// is not contained.
    /// </summary>
    public int IndexOf(UserGroupWorkspace userGroupWorkspace)
    {
      return _ugws.IndexOf(userGroupWorkspace);
    }

    /// <summary>
    /// Returns index of the user group workspace with the specified ID in the list or -1 if it
    /// is not contained.
    /// </summary>
    public int IndexOf(Guid id)
    {
      for (int i = 0; i < _ugws.Count; i++)
      {
        UserGroupWorkspace userGroupWorkspace = this[i];
        if (userGroupWorkspace.ID == id)
        {
          return i;
        }
      }
      // not contained, return -1 (see .NET specification
      // for ArrayList.IndexOf
      return -1;
    }






    int IList.Add(object value)
    {
      return Add(value as UserGroupWorkspace);
    }

    /// <summary>
    /// Adds a new user group and workspace
    /// to the end of the list and database.
    /// </summary>
    public UserGroupWorkspace Add(Guid userGroupID, Guid workspaceID)
    {
      UserGroupWorkspace userGroupWorkspace = new UserGroupWorkspace(
        _connection, userGroupID, workspaceID);
      if (Add(userGroupWorkspace) != -1)
      {
        return userGroupWorkspace;
      }

      return null;
    }

    /// <summary>
    /// Adds a new user group workspace to the end of the list and database.
    /// </summary>
    public int Add(UserGroupWorkspace userGroupWorkspace)
    {
      if (!Insert(Count, userGroupWorkspace))
        return -1;
      return Count;
    }



    /// <summary>
    /// Removes all user group workspaces first from the database and then from the list.
    /// </summary>
    public void Clear()
    {
      for (int i = Count - 1; i >= 0; i--)
      {
        Remove(this[i]);
      } // for
    }




    public bool IsReadOnly
    {
      get { return false; }
    }

    object IList.this[int index]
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

    /// <summary>
    /// Gets the user group workspace at specified index.
    /// </summary>
    /// <remarks>Returns null if index is out of range.</remarks>
    public UserGroupWorkspace this[int index]
    {
      get
      {
        if (index >= Count || index < 0)
          return null;
        return (UserGroupWorkspace)_ugws[index];
      }
    }

    public UserGroupWorkspace this[Guid id]
    {
      get
      {
        int i = IndexOf(id);
        return this[i];
      }
    }




    public bool IsFixedSize
    {
      get
      {
        return false;
      }
    }



    public void CopyTo(Array array, int index)
    {
      throw new NotSupportedException();
    }



    public bool IsSynchronized
    {
      get
      {
        throw new NotSupportedException();
      }
    }



    public int Count
    {
      get
      {
        return _ugws.Count;
      }
    }

    public object SyncRoot
    {
      get
      {
        return new NotSupportedException();
      }
    }
    #endregion

  }
}
