using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Settings
{
  public static class Extensions
  {
    #region Methods

    /// <summary>
    /// Gets the attached instance of the class or attaches a new
    /// instance when none has been attached yet.
    /// </summary>
    /// <param name="connection">The connection to the database.</param>
    /// <returns>
    /// Instance of the class. You can override the attribute
    /// in classes derived from the <see cref="Connection" /> class to detach the
    /// data from the connection when the connection is closed.
    /// </returns>
    /// <exception cref="ArgumentNullException">connection may not be null.</exception>
    [NotNull]
    public static Database GetSettings([NotNull] this SysConnection connection)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      string userId = CreateUserId(connection.SelectedUser);
      string dbKey = CreateDbKey(userId);

      object data;
      Database settings;

      if(connection.TryGetAttachedData(dbKey, out data))
      {
        settings = (Database) data;
      }
      else
      {
        settings = new Database(connection, userId);

        // When the connection is closed we need to detach the object
        // from the connections attached data. We do not need it anymore
        connection.AttachData(dbKey, settings, true);
      }

      return settings;
    }

    /// <summary>
    /// Gets the attached instance of the class or attaches a new
    /// instance when none has been attached yet.
    /// </summary>
    /// <param name="connection">The connection to the database.</param>
    /// <returns>
    /// Instance of the class. You can override the attribute
    /// in classes derived from the <see cref="Connection" /> class to detach the
    /// data from the connection when the connection is closed.
    /// </returns>
    /// <exception cref="ArgumentNullException">connection may not be null.</exception>
    [NotNull]
    public static Database GetSettings([NotNull] this TBConnection connection)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      string userId = CreateUserId(connection.TBSysConnection.SelectedUser);
      string dbKey = CreateDbKey(userId);

      object data;
      Database settings;

      if (connection.TryGetAttachedData(dbKey, out data))
      {
        settings = (Database)data;
      }
      else
      {
        settings = new Database(connection, userId);

        // When the connection is closed we need to detach the object
        // from the connections attached data. We do not need it anymore
        connection.AttachData(dbKey, settings, true);
      }

      return settings;
    }

    private static string CreateUserId([CanBeNull] User user)
    {
      if (user != null)
      {
        return user.ID.ToString();
      }
      else
      {
        return Guid.Empty.ToString();
      }
    }

    private static string CreateDbKey(string userId)
    {
      return typeof (Database).FullName + "|" + userId;
    }
    #endregion Methods
  }
}
