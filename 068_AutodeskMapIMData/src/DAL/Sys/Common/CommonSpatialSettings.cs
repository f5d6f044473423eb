/*
 * Holds a document's default dimension and coordinate system, and lists its spatial setting
 * properties through reflection. Each value sits behind a delegate: with no connection the
 * delegates return 2 and null, with a TBConnection they read that connection's defaults, and a
 * setter swaps in a delegate that returns the assigned value. GetSpatialSettingProperties groups
 * attributed properties by row and sorts them by position, and GetDefaultValue searches that
 * result by name. Clone hands the current delegates to the copy.
 */
using Comparers = Autodesk.Map.IM.Collections.Generic.Comparers;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Sys.Common
{
  using System;
  using System.Collections.Generic;
  using System.Reflection;

  using Collections.Generic;
  using Tools;
  using Tools.DataValidation;
  using Tools.Delegates;

  using log4net;

  /// <summary>
  /// Transfers the spatial values of a document to data structures.
  /// </summary>
  public class CommonSpatialSettings : ISpatialSettings, ICloneable
  {
    private Func<int> dimension;
    private Func<Graphic.ICsDescription> coordinateSystem;

    /// <summary>
    /// Creates a new spatial settings
    /// </summary>
    public CommonSpatialSettings()
    {
      dimension = () => 2;
      coordinateSystem = () => null;
    }

    /// <summary>
    /// Creates a new spatial settings
    /// </summary>
    /// <param name="tbConnection">connection to a document</param>
    public CommonSpatialSettings([NotNull] TBConnection tbConnection)
    {
      if (tbConnection == null)
      {
        throw new ArgumentNullException("tbConnection");
      }
      // The lambdas capture tbConnection, so DefaultDimension and DefaultCoordinateSystem are
      // reached through these GetCached-wrapped delegates rather than stored here as plain values.
      dimension = ((Func<int>)(() => tbConnection.DefaultDimension)).GetCached();
      coordinateSystem = ((Func<Graphic.ICsDescription>)(() => tbConnection.DefaultCoordinateSystem)).GetCached();
    }

    protected CommonSpatialSettings([NotNull] CommonSpatialSettings settingsToClone)
    {
      if (settingsToClone == null)
      {
        throw new ArgumentNullException("settingsToClone");
      }
      // The clone starts with the same delegates, so it reports the source's values as of cloning;
      // a later set on either object replaces only that object's delegate.
      dimension = settingsToClone.dimension;
      coordinateSystem = settingsToClone.coordinateSystem;
    }

    /// <summary>
    /// See <see cref="ISpatialSettings.Dimension"/>
    /// </summary>
    [RangeIntValidationRule(2, 3, ErrorMessageKey = "ErrorDimensionInvalidRange")]
    public virtual int Dimension
    {
      get
      {
        return dimension();
      }
      set
      {
        // The closure captures value and the connection lookup is dropped for good: after
        // Dimension = 3, every get returns 3.
        dimension = () => value;
      }
    }

    /// <summary>
    /// Always false: 3D is not supported here.
    /// </summary>
    public virtual bool Supports3D
    {
      get
      {
        // Independent of Dimension, so this stays false even after Dimension is set to 3.
        return false;
      }
    }
    
    /// <summary>
    /// See <see cref="ISpatialSettings.CoordinateSystem"/>
    /// </summary>
    public virtual Graphic.ICsDescription CoordinateSystem
    {
      get
      {
        return coordinateSystem();
      }
      set
      {
        coordinateSystem = () => value;
      }
    }
    
    /// <summary>
    /// Gets an enumerable list of spatial setting properties defined by this document.
    /// </summary>
    /// <returns>an enumeration of spatial setting properties</returns>
    [NotNull]
    public virtual IDictionary<int, List<SpatialSettingProperty>> GetSpatialSettingProperties()
    {
      // Keys are attribute rows compared as Int32, so the returned dictionary enumerates rows from
      // lowest to highest.
      var properties = new AVLTree<int, List<SpatialSettingProperty>>(Comparers.Int32Comparer.Instance);

      var dataType = GetType();

      // GetType() yields the runtime type, so subclass properties are scanned too, including
      // non-public and static ones.
      foreach (var property in dataType.GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
      {
        foreach (SpatialSettingProperty.Attribute attributes in property.GetCustomAttributes(typeof(SpatialSettingProperty.Attribute), false))
        {
          SpatialSettingProperty settingProperty;

          // Only string and value types (enums and nullables included) are accepted; any other
          // property, or one lacking a getter or setter, is logged as a warning and left out.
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
            settingProperty = new SpatialSettingProperty(attributes, property, this);
            List<SpatialSettingProperty> settingPropertiesGroup;
            // A property carrying several attributes yields one entry per attribute. Put stores a
            // newly created list; for an existing row it stores the same list again.
            if (!properties.TryGetValue(attributes.Row, out settingPropertiesGroup))
            {
              settingPropertiesGroup = new List<SpatialSettingProperty>();
            }
            settingPropertiesGroup.Add(settingProperty);
            properties.Put(attributes.Row, settingPropertiesGroup);
          }
        }
      }

      // sort 
      foreach (var settingPropertiesGroup in properties.Values)
      {
        // Within a row, entries are ordered by Position; entries with equal positions keep no
        // guaranteed order.
        settingPropertiesGroup.Sort((x, y) => Comparers.Int32Comparer.Instance.Compare(x.Attributes.Position, y.Attributes.Position));
      }
      return properties;
    }

    /// <summary>
    /// Returns the default value of the setting with the given name.
    /// </summary>
    public virtual object GetDefaultValue(string attributeName, out IList<object> defaultValues)
    {
      defaultValues = new List<object>(0);
      // Rebuilds the whole property map by reflection on every call and returns the first
      // case-insensitive name match, scanning rows in key order.
      foreach (var databaseSettingGroup in GetSpatialSettingProperties().Values)
      {
        foreach (var spatialSetting in databaseSettingGroup)
        {
          if (string.Equals(spatialSetting.Name, attributeName, StringComparison.OrdinalIgnoreCase))
            return spatialSetting.Attributes.DefaultValue;
        }
      }
      // defaultValues is always an empty list here, and an unknown name yields an empty string
      // rather than null.
      return string.Empty;
    }

    /// <summary>
    /// See <see cref="ICloneable.Clone"/>. Clones the settings, does not copy the values.
    /// </summary>
    [NotNull]
    public virtual object Clone()
    {
      return new CommonSpatialSettings(this);
    }
  }
}
