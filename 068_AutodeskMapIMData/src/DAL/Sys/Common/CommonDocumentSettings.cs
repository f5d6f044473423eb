using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.Sys.Common
{
  using System;

  using Autodesk.Map.IM.Data.DAL.Structure;
  using Autodesk.Map.IM.Graphic;

  /// <summary>
  /// Provider independent implementation for <see cref="IDocumentSettings"/>.
  /// </summary>
  public class CommonDocumentSettings : IDocumentSettings
  {
    /// <summary>
    /// A null connection means the values are calculated rather than loaded.
    /// </summary>
    private readonly Provider.Connection connection;

    /// <summary>
    /// These three are created on first access through the overridable Create methods and can be
    /// replaced by the setters, which reject null.
    /// </summary>
    private IDatabaseSettings iDatabaseSettings;
    private ISpatialSettings iSpatialSettings;
    private UnitSettings iUnitSettings;

    /// <summary>
    /// Creates a new instance for the given connection
    /// </summary>
    /// <param name="connection">connection to an external document/database or <b>null</b>, if values are to be calculated</param>
    public CommonDocumentSettings([CanBeNull] Provider.Connection connection)
    {
      this.connection = connection;
    }

    /// <summary>
    /// Creates an instance of spatial settings. If connection is <b>null</b>, all values are calculated.
    /// </summary>
    /// <param name="tbConnection">connection to the external database</param>
    [NotNull]
    protected virtual ISpatialSettings CreateSpatialSettings([CanBeNull] TBConnection tbConnection)
    {
      // Without a TBConnection, fixed defaults are used: dimension 2 and no coordinate system.
      if (tbConnection == null)
      {
        return new CommonSpatialSettings();
      }

      return new CommonSpatialSettings(tbConnection);
    }

    /// <summary>
    /// Creates an instance of database settings.
    /// </summary>
    /// <param name="connection">connection to the external database or <b>null</b>, if values are to be calculated</param>
    [NotNull]
    protected virtual IDatabaseSettings CreateDatabaseSettings([CanBeNull] Provider.Connection connection)
    {
      return new CommonDatabaseSettings(connection);
    }

    /// <summary>
    /// Creates an instance of unit settings. If connection is <b>null</b>, all values are calculated.
    /// </summary>
    /// <param name="tbConnection">connection to the external database</param>
    [NotNull]
    protected virtual UnitSettings CreateUnitSettings([CanBeNull] TBConnection tbConnection)
    {
      if (tbConnection == null)
      {
        return new UnitSettings();
      }

      return new UnitSettings(tbConnection);
    }

    /// <summary>
    /// Transfers values of TB_INFO of TB database to settings in this instance.
    /// </summary>
    /// <param name="infoName">a name of a value in TB_INFO</param>
    /// <param name="stringValue">value of the type <see cref="string"/>. This may be null.</param>
    /// <param name="numericValue">value of the type <see cref="double"/>. This may be null.</param>
    /// <returns>true, if the value is one, that can be interpreted by this instance (independent, if it is null or not), false otherwise  </returns>
    public virtual bool SetValueFromTbInfo(string infoName, string stringValue, double? numericValue)
    {
      switch(infoName)
      {
        case "DOCUMENT_NAME":
          DocumentName = stringValue;
          return true;
        case "DEFAULT_DIMENSION":
          // A missing numeric value resets the dimension to 2. The double is truncated toward
          // zero, so 2.9 becomes 2.
          SpatialSettings.Dimension = numericValue.HasValue ? (int)numericValue.Value : 2;
          return true;
        case "DEFAULT_SRID":
          if (numericValue.HasValue)
          {
            // A non-null SRID cannot be resolved without a connection, so false is returned and
            // the coordinate system is left unchanged.
            if (connection == null)
            {
              return false;
            }
            var structureSupport = Factory.GetInstance(connection).CreateStructureSupport(connection);
            // The double SRID is cast to long. A fractional value is truncated.
            SpatialSettings.CoordinateSystem = structureSupport.GetCoordinateSystem((long) numericValue.Value);
          }
          else
          {
            // A null SRID clears the coordinate system but still counts as handled.
            SpatialSettings.CoordinateSystem = null;
          }
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Returns the instance of the document variables (shared for all sessions)
    /// </summary>
    [NotNull]
    public virtual UnitSettings UnitSettings
    {
      get
      {
        if (iUnitSettings == null)
        {
          // Any connection that is not a TBConnection falls back to the built-in unit defaults.
          iUnitSettings = CreateUnitSettings(connection as TBConnection);
        }
        return iUnitSettings;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        iUnitSettings = value;
      }
    }

    /// <summary>
    /// Returns the instance of the document settings (shared for all sessions))
    /// </summary>
    public virtual IDatabaseSettings DatabaseSettings
    {
      get
      {
        if (iDatabaseSettings == null)
        {
          iDatabaseSettings = CreateDatabaseSettings(connection);
        }
        return iDatabaseSettings;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        iDatabaseSettings = value;
      }
    }

    /// <summary>
    /// Returns the instance of the spatial settings (shared for all sessions))
    /// </summary>
    public virtual ISpatialSettings SpatialSettings
    {
      get
      {
        if (iSpatialSettings == null)
        {
          iSpatialSettings = CreateSpatialSettings(connection as TBConnection);
        }
        return iSpatialSettings;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        iSpatialSettings = value;
      }
    }

    /// <summary>
    /// <see cref="IDocumentAttributes.DocumentName"/>. Must be set to an existing value before being used.
    /// </summary>
    public virtual  string DocumentName { get; set; }
    
    /// <summary>
    /// Returns a connection to the document.
    /// </summary>
    [CanBeNull]
    protected Provider.Connection Connection
    {
      get
      {
        return connection;
      }
    }
  }
}
