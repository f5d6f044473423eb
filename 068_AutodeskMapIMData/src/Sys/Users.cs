using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;

using JetBrains.Annotations;
using System.Linq;

namespace Autodesk.Map.IM.Data.Sys
{
	/// <summary>
  /// Handles the collection of <see cref="User"/>s associated with the <see cref="SysConnection"/>.
	/// </summary>
  /// <remarks>Among other operations it allows adding, deleting, and searching of users. Note that
  /// there cannot be more than one user with the same name riegsitered to one <see cref="SysConnection"/>.</remarks>
  /// <seealso cref="MetaDataList{T}"/>
  public class Users : MetaDataList<User>, IComparer
  {
    // consts
    public const string TABLE_NAME = "TB_USER";


    #region " fields and properties "

    private readonly SysConnection connection;

    [CanBeNull]
    private readonly UserGroup userGroup;

    private DBTable dbTable;

    #endregion

    #region " constructors "
    /// <summary>
    /// Initializes a new instance of the <see cref="Users"/> class.
    /// </summary>
    /// <param name="connection">The connection this list is part of.</param>
    [DelegationMethod]
    public Users([NotNull] SysConnection connection)
      : this(connection, null)
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="Users"/> class.
    /// </summary>
    /// <param name="userGroup">The user group the list is associated with.</param>
    [DelegationMethod]
    internal Users([NotNull] UserGroup userGroup)
      : this(userGroup == null ? null : userGroup.Connection, userGroup)
    {
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="Users"/> class.
    /// </summary>
    /// <param name="connection">The connection this list is part of.</param>
    /// <param name="userGroup">The user group the list is associated with, may be <code>null</code>.</param>
    private Users([NotNull] SysConnection connection, [CanBeNull] UserGroup userGroup)
      : base(() => new User(connection))
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      this.connection = connection;
      this.userGroup = userGroup;
    }
    #endregion

    #region " MetaDataList<T> overrides "
    /// <summary>
    /// Gets the join tables to be used.
    /// </summary>
    /// <param name="fields">The fields that may specify filter conditions.</param>
    /// <param name="table">The fields's table.</param>
    /// <param name="joinCondition">The join condition on exit.</param>
    /// <returns>
    /// The tables to use to join in a query.
    /// </returns>
    protected override QTable[] GetJoinTables(IList<FieldAttribute> fields, ref QTable table, out Condition joinCondition)
    {
      if (userGroup == null)
      {
        joinCondition = null;
        return null;
      }

      table = table.Aliased("u");

      var tableField = new QField(table, "ID");
      var linktable = new QTable("TB_USER_USERGROUP", "uug");
      var linkField = new QField(linktable, "USER_ID");

      joinCondition = (linkField == tableField);

      return new[]{linktable};
    }

    /// <summary>
    /// Gets the filter condition.
    /// </summary>
    /// <param name="table">The fields's table.</param>
    /// <param name="joinTables">The join tables used.</param>
    /// <returns/>
    protected override Condition GetFilterCondition(QTable table, QTable[] joinTables)
    {
      if (userGroup == null || joinTables == null)
      {
        return null;
      }
      var linktable = joinTables.First(qTable => String.Equals("TB_USER_USERGROUP", qTable.Name, StringComparison.OrdinalIgnoreCase));
      var linkField = new QField(linktable, "USERGROUP_ID");

      return (linkField == userGroup.ID);
    }
    #endregion
    [NotNull]
    public SysConnection Connection
    {
      get
      {
        return connection;
      }
    }

    [NotNull]
    protected override Table Table
    {
      get
      {
        if (dbTable == null) {
          dbTable = new DBTable(Connection, TABLE_NAME);
          return dbTable;
        }
        return dbTable;
      }
    }
    /// <summary>
    /// Gets the <see cref="User"/> at the specified index.
    /// </summary>
    /// <value>
    /// The <see cref="User"/> at the specified index.
    /// </value>
    [NotNull]
    public User this[int index]
    {
      [DelegationMethod]
      get
      {
        return GetItemByIndex(index);
      }
    }

    [CanBeNull]
    public User this[Guid id]
    {
      get
      {
        User u;
        return (TryGetWithIndex(User.ATTR_ID, id, out u)) ? u : null;
      }
    }

    /// <summary>
    /// Gets the <see cref="User"/> with the specified name.
    /// </summary>
    /// <value>
    /// The <see cref="User"/> with the specified name.
    /// </value>
    [CanBeNull]
    public User this[[NotNull] string name]
    {
      [DelegationMethod]
      get
      {
        User u;
        return (TryGetWithIndex(User.ATTR_USERNAME, name, out u)) ? u : null;
      }
    }


    #region Add methods
    /// <summary>
    /// Adds a new user and connects it to one <see cref="SysConnection"/>.
    /// </summary>
    /// <param name="name">Name of the user.</param>
    /// <param name="password">Password for the user.</param>
    /// <param name="isAdmin">Indicator whether the user shall be an administrator.</param>
    [CanBeNull]
    public User Add([NotNull] string name, [CanBeNull] string password, bool isAdmin)
    {
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }
      var user = new User(this.Connection, name, password, isAdmin, this.userGroup);

      if (Add(user) != -1)
        return user;
      else
        return null;
    }

    /// <summary>
    /// Adds a new user and connects it to one <see cref="SysConnection"/>.
    /// </summary>
    /// <param name="user">User to be added, with its password already encrypted.</param>
    public int Add([NotNull] User user)
    {
      if (user == null)
      {
        throw new ArgumentNullException("user");
      }
      base.Add(user);
      
      return IndexOf(user);
    }
    #endregion
    /// <summary>
    /// The specified user is in the list.
    /// </summary>
    public bool Contains( Guid id )
    {
      User u;
      return TryGetWithIndex(User.ATTR_ID, id, out u);
    }

    [DelegationMethod]
    public bool Contains([NotNull] string name)
    {
      User u;
      return TryGetWithIndex(User.ATTR_USERNAME, name, out u);
    }

    /// <summary>
    /// Returns index of the specified user in the list or -1 if it
    /// is not contained.
    /// </summary>
    public int IndexOf(Guid id)
    {
      User u = this[id];
      return IndexOf(u);
    }

    /// <summary>
    /// Returns index of the specified user in the list or -1 if it
    /// is not contained.
    /// </summary>
    public int IndexOf([NotNull] string name)
    {
      if (name == null)
      {
        throw new ArgumentNullException("name");
      }
      User user = this[name];
      return IndexOf(user);
    }

    /// <summary>
    /// Removes the user with the given id from the list.
    /// </summary>
    /// <param name="id">Identifier of the user to be removed.</param>
    public void Remove(Guid id)
    {
      int index = this.IndexOf(id);
      if (index >= 0)
      {
        this.RemoveAt(index);
      }

    }










    #region " IComparer members "
    [Obsolete("Use the IComparable implementation of the class User", true)]
    public int Compare([CanBeNull] object x, [CanBeNull] object y)
    {
      User u1 = x as User;
      User u2 = y as User;

      if (u1 == null && u2 == null)
      {
        return 0;
      }

      if (u1 == null)
      {
        return -1;
      }

      if (u2 == null)
      {
        return 1;
      }

      return string.Compare(u1.Name, u2.Name, StringComparison.Ordinal);
    }
    #endregion
  }
}
