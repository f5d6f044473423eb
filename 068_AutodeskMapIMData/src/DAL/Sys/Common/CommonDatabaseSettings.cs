using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Sys.Common
{
  using System;
  using System.Collections.Generic;
  using System.Reflection;

  using Autodesk.Map.IM.Data.Properties;
  using Collections.Generic;

  using log4net;

  /// <summary>
  /// Transfers the values, that can be stored in database settings, to data structures.
  /// </summary>
  public class CommonDatabaseSettings : IDatabaseSettings, IDbSpecificType, ICloneable
  {
    /// <summary>
    /// May be null when values are to be calculated rather than read.
    /// </summary>
    private readonly Provider.Connection connection;

    /// <summary>
    /// Creates a new database settings
    /// </summary>
    /// <param name="connection">connection to a document</param>
    public CommonDatabaseSettings([CanBeNull] Provider.Connection connection)
    {
      this.connection = connection;
    }

    protected CommonDatabaseSettings([NotNull] CommonDatabaseSettings settingsToClone)
    {
      if (settingsToClone == null)
      {
        throw new ArgumentNullException("settingsToClone");
      }
      // Only the connection is shared. Setting values held by derived classes are not copied.
      connection = settingsToClone.connection;
    }

    /// <summary>
    /// Gets an enumerable list of database setting properties defined by this document.
    /// </summary>
    /// <returns>a list of database setting properties</returns>
    [NotNull]
    public IList<DatabaseSettingProperty> GetDatabaseSettingProperties()
    {
      // The runtime type is used, so annotated properties declared in derived classes are found as
      // well.
      var dataType = GetType();

      var settingProperties = new List<DatabaseSettingProperty>();

      foreach(var property in dataType.GetProperties(BindingFlags.NonPublic|BindingFlags.Instance|BindingFlags.Static|BindingFlags.Public))
      {
        // A property carrying several attributes yields one setting entry per attribute.
        foreach(DatabaseSettingProperty.Attribute attributes in property.GetCustomAttributes(typeof(DatabaseSettingProperty.Attribute), false))
        {
          DatabaseSettingProperty settingProperty;

          // Only strings and value types are accepted, and a property needs both a getter and a
          // setter, private ones included. A property failing any check is logged and skipped, not
          // rejected with an exception.
          if (!typeof(string).Equals(property.PropertyType) && !property.PropertyType.IsValueType)
          {
            ILog logger = LogManager.GetLogger(dataType);
            logger.Warn(string.Format("Connection property {0}.{1} has wrong type ({2}).", dataType.FullName, property.Name, property.PropertyType.FullName));
          }
          else if (property.GetGetMethod(true) == null)
          {
            ILog logger = LogManager.GetLogger(dataType);
            logger.Warn(string.Format("No getter found for connection property {0}.{1}.", dataType.FullName, property.Name));
          }
          else if (property.GetSetMethod(true) == null)
          {
            ILog logger = LogManager.GetLogger(dataType);
            logger.Warn(string.Format("No setter found for connection property {0}.{1}.", dataType.FullName, property.Name));
          }
          else
          {
            settingProperty = new DatabaseSettingProperty(attributes, property, this);
            settingProperties.Add(settingProperty);
          }
        }
      }
      // Entries are ordered by the attribute's Position. Sort is not stable, so entries with equal
      // positions may come out in any order.
      settingProperties.Sort((x, y) => Comparers.Int32Comparer.Instance.Compare(x.Attributes.Position, y.Attributes.Position));
      return settingProperties;
    }

    /// <summary>
    /// Returns the default value of the setting with the given name.
    /// </summary>
    public virtual object GetDefaultValue(string attributeName, out IList<object> defaultValues)
    {
      // This is always empty here; derived classes may fill it.
      defaultValues = new List<object>(0);
      foreach (var databaseSetting in GetDatabaseSettingProperties())
      {
        // Names are matched case-insensitively and the first match wins. An unknown name returns
        // an empty string, not null.
        if (string.Equals(databaseSetting.Name, attributeName, StringComparison.OrdinalIgnoreCase))
          return databaseSetting.Attributes.DefaultValue;
      }
      return string.Empty;
    }

    /// <summary>
    /// See <see cref="ICloneable.Clone"/>. Clones the settings, does not copy the values.
    /// </summary>
    public virtual object Clone()
    {
      // Creates a new instance sharing the connection. Setting values are not carried over.
      return new CommonDatabaseSettings(this);
    }

    /// <summary>
    /// <see cref="Provider.Connection"/> of a document.
    /// </summary>
    protected Provider.Connection Connection
    {
      get
      {
        return connection;
      }
    }
  }
}
