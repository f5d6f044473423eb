using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Settings.Properties;
using JetBrains.Annotations;
using Autodesk.Map.IM.Config;

namespace Autodesk.Map.IM.Settings
{
  /// <summary>
  /// Manages application settings that are written to the data base. Settings written to the database
  /// are not deleted after uninstallation. Therefore, it is not recommended to use this component for
  /// User interface settings but for user or system administration settings and for settings which
  /// can be changed by the administrator only (e.g. registry key that must not be changed by a user).
  /// </summary>
  public class Database : SettingsBase
  {
    #region Fields

    private readonly string mUserIdValue;

    private readonly TbSettingList tbSettingList;
    private readonly TbSettingsCollectionList tbSettingsCollectionList;

    #endregion Fields

    #region Constructors

    public Database([NotNull] IDbConnection connection, [NotNull] string userId)
      : this((Connection)connection, userId)
    {
    }
    
    /// <summary>
    /// Creates a new instance of the <see cref="Database"/> class.
    /// </summary>
    /// <param name="connection">The connection to the settings database.</param>
    /// <param name="userId">The id of the Autodesk MisaLor user.</param>
    public Database([NotNull] Connection connection, [NotNull] string userId)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      if (userId == null)
      {
        throw new ArgumentNullException("userId");
      }

      mUserIdValue = userId;

      tbSettingList = new TbSettingList(connection);
      tbSettingsCollectionList = new TbSettingsCollectionList(connection);
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Database"/> class.
    /// </summary>
    /// <param name="connection">The Autodesk.MisaLor.Data connection.</param>
    /// <param name="userId">The id of the Autodesk MisaLor user.</param>
    public Database([NotNull] TBConnection connection, [NotNull] string userId)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      if (userId == null)
      {
        throw new ArgumentNullException("userId");
      }

      tbSettingList = connection.TbSettings;
      tbSettingsCollectionList = connection.TbSettingCollections;

      mUserIdValue = userId;
    }

    /// <summary>
    /// Creates a new instance of the <see cref="Database"/> class.
    /// </summary>
    /// <param name="connection">The Autodesk.MisaLor.Data connection.</param>
    /// <param name="userId">The id of the Autodesk MisaLor user.</param>
    public Database([NotNull] SysConnection connection, [NotNull] string userId)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      if (userId == null)
      {
        throw new ArgumentNullException("userId");
      }

      if (connection.TbSettings == null)
      {
        throw new ArgumentException("SysConnection.TbSettings may not be null here. Meta Tables must be loaded before.", "connection");
      }

      if (connection.TbSettingCollections == null)
      {
        throw new ArgumentException("SysConnection.TbSettingCollections may not be null here. Meta Tables must be loaded before.",
          "connection");
      }

      tbSettingList = connection.TbSettings;
      tbSettingsCollectionList = connection.TbSettingCollections;

      mUserIdValue = userId;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the user ID for which the instance of the class
    /// was created.
    /// </summary>
    /// <value>The user ID value.</value>
    [NotNull]
    public string UserId
    {
      get { return mUserIdValue; }
    }

    public string MachineIdentity
    {
      get
      {
        if (string.IsNullOrEmpty(mCIdentity))
        {
          if (ProductInfo.CurrentlyRunning == Product.Web)
          {
            mCIdentity = "Web";
          }
          else
          {
            mCIdentity = Environment.UserDomainName + "/" + Environment.MachineName;
            mCIdentity = mCIdentity.Trim().ToUpperInvariant();
          }
        }

        return mCIdentity;
      }
    }

    private static string mCIdentity = string.Empty;

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Reads the boolean value of an application settings field from the database.
    /// </summary>
    /// <param name="theme">The application name (e.g. 'Backup', 'DevExpress').</param>
    /// <param name="key">The key (e.g. 'WarningLevel').</param>
    /// <returns>
    /// The value of the application settings field.
    /// </returns>
    /// <exception cref="ArgumentNullException">theme may not be null.</exception>
    /// <exception cref="ArgumentNullException">key may not be null.</exception>
    public bool ReadBoolean(string theme, string key, Dependency dependency)
    {
      return ReadBoolean(theme, key, dependency, false);
    }

    public bool ReadBoolean(string theme, string key, Dependency dependency, bool defaultValue, bool lenient)
    {
      if (lenient)
      {
        if (Exists(theme, key, dependency))
        {
          string value = ReadString(theme, key, dependency, String.Empty).Trim();

          long numericValue = 0;
          // get numeric booleans ("1 is true", any other number is false)
          if (Int64.TryParse(value, out numericValue))
          {
            return (numericValue == 1);
          }

          // get real boolean ("true is true", any other is false)
          bool boolValue = false;
          if (Boolean.TryParse(value, out boolValue) && boolValue)
          {
            return true;
          }

          return false;
        }
      }
      else
      {
        return ReadBoolean(theme, key, dependency, defaultValue);
      }

      return defaultValue;
    }

    public bool ReadBoolean(string[] themes, string key, Dependency dependency, bool defaultValue, bool lenient)
    {
      if (themes == null)
      {
        throw new ArgumentNullException("themes");
      }

      foreach (string theme in themes)
      {
        if (Exists(theme, key, dependency))
        {
          return ReadBoolean(theme, key, dependency, defaultValue, lenient);
        }
      }

      return defaultValue;
    }

    public long ReadInt64(string[] themes, string key, Dependency dependency, long defaultValue)
    {
      if (themes == null)
      {
        throw new ArgumentNullException("themes");
      }

      foreach (string theme in themes)
      {
        if (Exists(theme, key, dependency))
        {
          return ReadInt64(theme, key, dependency, defaultValue);
        }
      }

      return defaultValue;
    }

    public double ReadDouble(string[] themes, string key, Dependency dependency, double defaultValue)
    {
      if (themes == null)
      {
        throw new ArgumentNullException("themes");
      }

      foreach (string theme in themes)
      {
        if (Exists(theme, key, dependency))
        {
          return ReadDouble(theme, key, dependency, defaultValue);
        }
      }

      return defaultValue;
    }

    /// <summary>
    /// Reads an application setting field as <see cref="String" /> from the database.
    /// </summary>
    /// <param name="themes">The themes. They are not case sensitive and lead and trailing spaces will be removed.</param>
    /// <param name="key">The key. It is not case sensitive and lead and trailing spaces will be removed.</param>
    /// <param name="dependency">
    /// The dependency of the settings field. Defines which users and machines are affected by the registry key.
    /// </param>
    /// <param name="defaultValue">The default value which will be returned if the value has not been found in the database.</param>
    /// <returns>
    /// The desired value if it exists in the database. Otherwise <paramref name="defaultValue" />.
    /// </returns>
    public string ReadString(string[] themes, string key, Dependency dependency, string defaultValue)
    {
      if (themes == null)
      {
        throw new ArgumentNullException("themes");
      }

      foreach (string theme in themes)
      {
        if (Exists(theme, key, dependency))
        {
          return ReadString(theme, key, dependency, defaultValue);
        }
      }

      return defaultValue;
    }

    public override string ReadString(string theme, string key, Dependency dependency, string defaultValue)
    {
      if (theme == null)
      {
        throw new ArgumentNullException("theme");
      }

      if (key == null)
      {
        throw new ArgumentNullException("key");
      }

      key = key.Trim().ToUpperInvariant();
      theme = theme.Trim().ToUpperInvariant();

      string userId;
      string machineId;

      if (!FillDependency(dependency, out userId, out machineId))
      {
        return defaultValue;
      }

      TbSetting tbSetting = tbSettingList.GetSetting(theme, key, userId, machineId);
      if (tbSetting != null)
      {
        string retVal = tbSetting.Value;
        if (retVal == null)
        {
          retVal = string.Empty;
        }

        return retVal;
      }
      else
      {
        return defaultValue;
      }
    }

    /// <summary>
    /// Writes an application setting field to the database. This method also writes empty strings and NULL.
    /// Passing both, empty strings and NULL results in empty strings in the database.
    /// </summary>
    /// <param name="theme">The theme. It is not case sensitive and lead and trailing spaces will be removed.</param>
    /// <param name="key">The key. It is not case sensitive and lead and trailing spaces will be removed.</param>
    /// <param name="value">The value.</param>
    /// <param name="dependency">
    /// The dependency of the settings field. Defines which users and machines are affected by the registry key.
    /// </param>
    public override void Write(String theme, String key, Dependency dependency, string value)
    {
      WriteTbSetting(theme, key, dependency, value);
    }

    private TbSetting WriteTbSetting(String theme, String key, Dependency dependency, String value)
    {
      key = key.Trim().ToUpperInvariant();
      theme = theme.Trim().ToUpperInvariant();

      string userId;
      string machineId;

      if (!FillDependency(dependency, out userId, out machineId))
      {
        return null;
      }

      TbSetting tbSetting = tbSettingList.GetSetting(theme, key, userId, machineId);
      if (tbSetting == null)
      {
        tbSetting = new TbSetting(theme, key, userId, machineId, value);
        tbSettingList.Add(tbSetting);
      }
      else
      {
        tbSetting.Value = value;

        if (tbSetting.IsModified)
        {
          tbSetting.Update();
        }
      }

      return tbSetting;
    }

    public void Delete(string theme, string key, Dependency dependency)
    {
      if (string.IsNullOrEmpty(theme))
      {
        throw new ArgumentNullException("theme");
      }

      if (string.IsNullOrEmpty(key))
      {
        throw new ArgumentNullException("key");
      }

      key = key.Trim().ToUpperInvariant();
      theme = theme.Trim().ToUpperInvariant();

      string userId;
      string machineId;

      if (!FillDependency(dependency, out userId, out machineId))
      {
        return;
      }

      TbSetting tbSetting = tbSettingList.GetSetting(theme, key, userId, machineId);
      if (tbSetting != null)
      {
        tbSettingList.Remove(tbSetting);
      }
    }

    public void Delete(string theme)
    {
      if (string.IsNullOrEmpty(theme))
      {
        throw new ArgumentNullException("theme");
      }

      theme = theme.Trim().ToUpperInvariant();

      IEnumerable<TbSetting> tbSettings = tbSettingList.GetThemeSettings(theme);

      foreach (TbSetting tbSetting in tbSettings)
      {
        tbSettingList.Delete(tbSetting);
      }
    }

    public void Delete(Autodesk.Map.IM.Data.Sys.User user)
    {
      string userId = user.ID.ToString();

      List<TbSetting> tbSettings = tbSettingList.Where(delegate(TbSetting setting)
      {
        return setting.UserId == userId;
      }).ToList();

      foreach (TbSetting tbSetting in tbSettings)
      {
        tbSettingList.Delete(tbSetting);
      }
    }

    public void Write(String theme, String key, Dependency dependency, [NotNull] IList<string> valueCollection)
    {
      if (string.IsNullOrEmpty(theme))
      {
        throw new ArgumentNullException("theme");
      }

      if (string.IsNullOrEmpty(key))
      {
        throw new ArgumentNullException("key");
      }

      if (valueCollection == null)
      {
        throw new ArgumentNullException("valueCollection");
      }

      TbSetting tbSetting = WriteTbSetting(theme, key, dependency, String.Empty);
      if(tbSetting == null)
      {
        return;
      }

      tbSettingsCollectionList.DeleteSettingValues(tbSetting);

      int position = 0;

      long tbSettingId = tbSetting.ID;
      foreach (string value in valueCollection)
      {
        TbSettingsCollection tbSettingsCollection = new TbSettingsCollection(tbSettingId, value, position);
        tbSettingsCollectionList.Add(tbSettingsCollection);

        position++;
      }
    }

    public IList<string> ReadCollectionString(String theme, String key, Dependency dependency)
    {
      return ReadCollectionString(theme, key, dependency, null);
    }
    
    public IList<string> ReadCollectionString(String theme, String key, Dependency dependency, IList<string> defaultCollection)
    {
      if (String.IsNullOrEmpty(theme))
      {
        throw new ArgumentNullException("theme");
      }

      if (String.IsNullOrEmpty(key))
      {
        throw new ArgumentNullException("key");
      }

      key = key.Trim().ToUpperInvariant();
      theme = theme.Trim().ToUpperInvariant();

      string userId;
      string machineId;

      if (!FillDependency(dependency, out userId, out machineId))
      {
        return new List<string>();
      }

      TbSetting tbSetting = tbSettingList.GetSetting(theme, key, userId, machineId);
      if (tbSetting == null)
      {
        return defaultCollection;
      }

      ICollection<TbSettingsCollection> tbSettingsCollection = tbSettingsCollectionList.GetSetting(tbSetting);
      if(tbSettingsCollection.Count == 0)
      {
        return defaultCollection;
      }

      List<string> retVal = new List<string>();
      foreach (TbSettingsCollection collection in tbSettingsCollection)
      {
        retVal.Add(collection.Value);
      }

      return retVal;
    }

    [CLSCompliant(false)]
    public void Write<T>(string theme, string key, Dependency dependency, IList<T> valueCollection)
      where T : IConvertible
    {
      if (string.IsNullOrEmpty(theme))
      {
        throw new ArgumentNullException("theme");
      }

      if (string.IsNullOrEmpty(key))
      {
        throw new ArgumentNullException("key");
      }

      if (valueCollection == null)
      {
        throw new ArgumentNullException("valueCollection");
      }

      List<string> stringValues = new List<string>(valueCollection.Count);
      foreach (T item in valueCollection)
      {
        stringValues.Add(Convert.ToString(item, CultureInfo.InvariantCulture));
      }

      Write(theme, key, dependency, stringValues);
    }

    [CLSCompliant(false)]
    public IList<T> ReadCollection<T>(string theme, string key, Dependency dependency, IList<T> defaultCollection)
      where T : IConvertible
    {
      if (string.IsNullOrEmpty(theme))
      {
        throw new ArgumentNullException("theme");
      }

      if (string.IsNullOrEmpty(key))
      {
        throw new ArgumentNullException("key");
      }

      IList<string> stringCollection = ReadCollectionString(theme, key, dependency);
      if(stringCollection == null)
      {
        return defaultCollection;
      }
      List<T> retVal = new List<T>(stringCollection.Count);
      foreach (string item in stringCollection)
      {
        retVal.Add((T) Convert.ChangeType(item, typeof (T), CultureInfo.InvariantCulture));
      }

      return retVal;
    }

    [CLSCompliant(false)]
    public IList<T> ReadCollection<T>(string theme, string key, Dependency dependency)
      where T : IConvertible
    {
      return ReadCollection<T>(theme, key, dependency, null);
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Resolves the dependency enumeration and fills the userId and machineId accordingly.
    /// </summary>
    private bool FillDependency(Dependency dependency, out string userId, out string machineId)
    {
      switch (dependency)
      {
        case Dependency.CurrentUser:
          userId = mUserIdValue;
          machineId = null;
          break;
        case Dependency.AllUsers:
          userId = "ALL";
          machineId = null;
          break;
        case Dependency.CurrentMachineUser:
          userId = mUserIdValue;
          machineId = MachineIdentity;
          break;
        case Dependency.CurrentMachine:
          userId = "ALL";
          machineId = MachineIdentity;
          break;
        default:
          userId = null;
          machineId = null;
          return false;
      }

      return true;
    }

    #endregion Private Methods
  }
}
