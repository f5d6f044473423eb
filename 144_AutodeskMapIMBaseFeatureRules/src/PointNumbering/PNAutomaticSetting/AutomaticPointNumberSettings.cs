/*
 * Keeps the point numbering settings as string and integer values through a Database bound to the
 * given connection, all under one theme and for all users. The layer classes build each key from
 * their type name and call Read with a default for a missing value, or Write.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.PNAutomaticSetting
{
  /// <summary>
  /// The document's automatic point number settings, kept for all users in the document's settings table (TB_SETTINGS)
  /// under the rules' group name.
  /// </summary>
  internal class AutomaticPointNumberSettings
  {
    private const string THEME = PointNumberFeatureRules.GROUPAUTOPOINTNUMBER;

    private readonly Database database;

    internal AutomaticPointNumberSettings(TBConnection connection)
    {
      if (connection == null) throw new ArgumentNullException("connection");
      Connection = connection;
      database = new Database(connection, Guid.Empty.ToString());
    }

    /// <summary>
    /// Exposed so the raster plan layer can look up the plan sheet provider registered for this
    /// connection.
    /// </summary>
    internal TBConnection Connection { get; private set; }

    internal string Read(string key, string defaultValue)
    {
      return database.ReadString(THEME, key, Dependency.AllUsers, defaultValue);
    }

    internal int Read(string key, int defaultValue)
    {
      return database.ReadInt32(THEME, key, Dependency.AllUsers, defaultValue);
    }

    internal void Write(string key, string value)
    {
      // Null is stored as an empty string, so setters such as ExceptionPrefix may pass null.
      database.Write(THEME, key, Dependency.AllUsers, value ?? string.Empty);
    }

    internal void Write(string key, int value)
    {
      database.Write(THEME, key, Dependency.AllUsers, value);
    }
  }
}
