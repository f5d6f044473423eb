using System;
using System.Collections;
using JetBrains.Annotations;
using System.Collections.Specialized;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Data.Sys
{
	/// <summary>
  /// Handles the collection of <see cref="UserGroup"/>s associated with the <see cref="SysConnection"/>.
	/// </summary>
	/// <remarks>Among other operations it allows adding, deleting, and searching of UserGroups.</remarks>
	public class UserGroups : IEnumerable, IList, IComparer, INotifyCollectionChanged
  {
		public const string TABLE_NAME = "TB_USERGROUP";

		// Fields
    private readonly SysConnection _connection;
		private readonly DBTable	_table;
		private readonly ArrayList	_userGroups;



    /// <summary>
    /// 
    /// </summary>
    /// <param name="connection"></param>
    public UserGroups([NotNull] SysConnection connection)
		{
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

			_connection = connection;
			_userGroups = new ArrayList();

      _table = new DBTable(_connection, TABLE_NAME);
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
		/// Reads all <see cref="UserGroup"/>s associated with this connection from the 
    /// database into the instance.
		/// </summary>
		/// <remarks>All contained <see cref="UserGroup"/>s previously 
		/// in the collection will be discarded.</remarks>
		public void Load()
		{
			_userGroups.Clear();

      var rows = _table.GetRows(null, "NAME");
			foreach( Row row in rows )
			{
				UserGroup	newUserGroup = new UserGroup( _connection, row );
				_userGroups.Add( newUserGroup );
			}
		}

		/// <remarks>Sorts by the name of the <see cref="UserGroup"/>s.</remarks>
    public void Sort()
		{
			_userGroups.Sort( this );
        }





		/// <summary>
		/// Adds a <see cref="UserGroup"/> to the list without doing any 
		/// updates to the database.
		/// </summary>
		internal void AddSimple( UserGroup userGroup )
		{
			_userGroups.Add( userGroup );
        }





		#region IEnumerable members

		/// <summary>
		/// Returns an enumerator that can be used to iterate through all 
		/// user groups in the list.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _userGroups.GetEnumerator();
		}
		#endregion




		#region IList members

		void IList.RemoveAt(int index)
		{
			RemoveAt( index );
		}

		/// <summary>
		/// Removes the user group at index from the list, removing 
		/// it from the database, too.
		/// </summary>
		public void RemoveAt( int index )
		{
			Remove( this[ index ] );
        
		}




		void IList.Insert( int index, object value )
		{
			Insert( index, value as UserGroup );
		}

		/// <summary>
		/// Inserts the user group to the list and database at the given index.
		/// </summary>
		public bool Insert( int index, UserGroup userGroup )
		{
			Row		newRow = userGroup.Row;

			if (_table.InsertRow(ref newRow))
			{
				userGroup.Reset(newRow);

				_userGroups.Insert(index, userGroup);
				Sort();

				if (CollectionChanged != null)
				{
					var i = IndexOf(userGroup);
					OnNotifyCollectionChanged(
							new NotifyCollectionChangedEventArgs(
									NotifyCollectionChangedAction.Add, userGroup, i));
				}
				return true;
			}

			return false;
		}




		void IList.Remove( object value )
		{
			Remove( value as UserGroup );
		}

		/// <summary>
		/// Removes the spcified user group from both the list and database.
		/// </summary>
		public void Remove( UserGroup userGroup )
		{
            var e = new UserGroupEventArgs(userGroup);
            _connection.OnUserGroupRemoving(e);

			//Remove all Users in TB_USER_USERGROUP for this UserGroup
			for (int i = userGroup.Users.Count - 1; i >= 0; i--)
			{
				userGroup.Users.RemoveAt(i);
			}

			_table.DeleteRow("ID='" + userGroup.ID.ToString() + "'");

			_userGroups.Remove( userGroup );

			OnNotifyCollectionChanged(
					new NotifyCollectionChangedEventArgs(
							NotifyCollectionChangedAction.Remove, userGroup));
		}






    /// <see cref="IList.Remove( object )" />
		public void Remove( string userGroupName )
		{
			Remove( this[ userGroupName ] );
		}







		


		/// <summary>
		/// The specified user group is in the list.
		/// </summary>
		bool IList.Contains( object value )
		{
			return Contains( value as UserGroup );
		}

		/// <summary>
		/// The specified user group is in the list.
		/// </summary>
		public bool Contains( UserGroup userGroup )
		{
			return _userGroups.Contains( userGroup );
		}

		/// <summary>
		/// The specified user group is in the list.
		/// </summary>
		public bool Contains( string userGroupName )
		{
			return Contains( this[ userGroupName ] );
		}


    /// <summary>
    /// The specified user group is in the list.
    /// </summary>
    public bool Contains(Guid ID)
    {
      return Contains(this[ID]);
    }




		/// <summary>
		/// Returns index of the specified user group in the list or -1 if it
		/// is not contained.
		/// </summary>
		int IList.IndexOf( object value )
		{
			return IndexOf( value as UserGroup );
		}

		/// <summary>
		/// Returns index of the specified user group in the list or -1 if it
		/// is not contained.
		/// </summary>
		public int IndexOf( UserGroup userGroup )
		{
			return _userGroups.IndexOf( userGroup );
		}

		/// <summary>
		/// Returns index of the specified user group in the list or -1 if it
		/// is not contained.
		/// </summary>
		public int IndexOf( string userGroupName )
		{
			for (int i=0; i < _userGroups.Count; i++)
			{
				UserGroup userGroup = this[i];
				if (string.Compare(userGroup.Name, userGroupName, StringComparison.OrdinalIgnoreCase) == 0)
					return i;
			}

			// not contained, return -1 (see .NET specification
			// for ArrayList.IndexOf
			return -1;
		}






		/// <summary>
		/// Returns index of the user group with the specified ID in the list or -1 if it
		/// is not contained.
		/// </summary>
		public int IndexOf(Guid id )
		{
			for (int i=0; i < _userGroups.Count; i++)
			{
				UserGroup userGroup = this[i];
				if (userGroup.ID == id)
					return i;
			}

			// not contained, return -1 (see .NET specification
			// for ArrayList.IndexOf
			return -1;
		}






		int IList.Add( object value )
		{
			return Add( value as UserGroup );
		}

		/// <summary>
		/// Adds a new user group with the specified name and description
		/// to the end of the list and database.
		/// </summary>
		public UserGroup Add( string name, string description )
		{
			UserGroup	userGroup = new UserGroup( _connection, name, description );
			if (Add( userGroup ) != -1)
			{
				return userGroup;
			}

			return null;
		}

		/// <summary>
		/// Adds a new user group to the end of the list and database.
		/// </summary>
		public int Add( UserGroup userGroup )
		{
			if (!Insert( Count, userGroup ))
				return -1;
			return Count;
		}






		/// <summary>
		/// Removes all user groups first from the database and then from the list.
		/// </summary>
		public void Clear()
		{
			for (int i = Count - 1; i >= 0; i--)
			{
				Remove( this[ i ] );
			} // for
		}




		public bool IsReadOnly
		{
			get{ return false; }
		}

		object IList.this[ int index ]
		{
			get
			{
				return this[ index ];
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets the user group at specified index.
		/// </summary>
		/// <remarks>Returns null if index is out of range.</remarks>
		public UserGroup this[ int index ]
		{
			get
			{
                if (index >= Count || index < 0)
                    return null;
				return (UserGroup)_userGroups[ index ];
			}
		}

        public UserGroup this[Guid id]
        {
            get
            {
                int i = IndexOf(id);
                return this[i];
            }
        }

        /// <summary>
        /// Gets the user group with the specified name.
        /// </summary>
        /// <remarks>Returns null if no user group has that name.</remarks>
        public UserGroup this[string userGroupName]
		{
			get
			{
				return this[ IndexOf( userGroupName ) ];
			}
		}



		public bool IsFixedSize
		{
			get
			{
				return false;
			}
		}



		public void CopyTo( Array array, int index )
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
				return _userGroups.Count;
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









		#region IComparable members

    /// <summary>
    /// Compares to userGroup objects. Nulls are sorted first.
    /// </summary>
    /// <remarks>User groups are arranged
		/// in alphabetical order of their names.</remarks>
		public int Compare( object x, object y )
		{
			if( x == null && y == null )
			{
				return 0;
			}

      if (x == null)
      {
        return -1;
      }

      if (y == null)
      {
        return 1;
      }

			UserGroup	userGroup1 = x as UserGroup;
			UserGroup	userGroup2 = y as UserGroup;
			
			return String.Compare( userGroup1.Name, userGroup2.Name, StringComparison.Ordinal );
		}
		#endregion










		#region "EventManager implementation"
		public event NotifyCollectionChangedEventHandler CollectionChanged;



        private void OnNotifyCollectionChanged([NotNull]NotifyCollectionChangedEventArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            var localEvent = this.CollectionChanged;
            if (localEvent != null)
            {
                localEvent(this, args);
            }
        }
		#endregion

	}
}
