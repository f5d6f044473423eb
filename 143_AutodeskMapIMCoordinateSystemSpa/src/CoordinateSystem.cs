/*
 * Wraps a coordinate system definition from the spatial reference library behind
 * ICoordinateSystem. An instance is created either from a code name or from well-known text, and
 * its definition is loaded lazily. Every property that needs definition data first calls
 * LazyLoadWrappedCoordinateSystem, which loads by codeName when usedWkt is null and parses usedWkt
 * otherwise, turning library exceptions into CoordinateSystemException types. Name, WKT, Ellipsoid
 * and Unit are kept in fields after their first read, and reading WKT can itself load the
 * definition to look up text by its code. Disposal releases the wrapped definition. While a
 * dispose lock is held, the public Dispose throws, so only the holder of the returned SafeDispose
 * can dispose the instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using OSGeo.MisaLor;

using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.UnitSupport;
using JetBrains.Annotations;

using Coordinate = Autodesk.Map.IM.CoordinateSystem.API.Coordinate;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;


namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi
{
  internal class CoordinateSystem : ICoordinateSystem
  {
    /// <summary>
    /// Null until Unit is first read; after that it holds the converted unit.
    /// </summary>
    [CanBeNull]
    private MeasuringUnit? unit;

    #region IDisposable

    private bool disposed;

    #endregion

    /// <summary>
    /// Either the text the instance was created from, or the text looked up by code on the first
    /// WKT read. When it is non-null at load time, LazyLoadWrappedCoordinateSystem parses it
    /// instead of loading by code.
    /// </summary>
    [CanBeNull]
    private string usedWkt;

    [NotNull]
    private readonly CoordinateSystems systemsFactory;

    /// <summary>
    /// Wrapped library definition. It is null until the first load, and Dispose(true) disposes it
    /// and sets it back to null.
    /// </summary>
    [CanBeNull]
    private AcMapCoordinateSystem mapCoordinateSystem;

    /// <summary>
    /// Code used for loading and for Name. It is null when the instance was built from WKT.
    /// </summary>
    [CanBeNull]
    private string codeName;

    /// <summary>
    /// At least one of codeName or wkt must be non-empty. A non-empty codeName is kept and wkt is
    /// ignored, leaving usedWkt null. Otherwise codeName becomes null and wkt is stored. Example:
    /// ("", text) keeps codeName null and usedWkt set; (null, null) or ("", "") throws
    /// ArgumentException.
    /// </summary>
    internal CoordinateSystem([CanBeNull] string codeName, [CanBeNull] string wkt, [NotNull] CoordinateSystems systemsFactory)
    {
      if (systemsFactory == null)
      {
        throw new ArgumentNullException("systemsFactory");
      }

      this.systemsFactory = systemsFactory;

      if (string.IsNullOrEmpty(this.codeName = codeName))
      {
        // An empty code is normalized to null so that Name later falls back to the code of the
        // loaded definition.
        this.codeName = null;
        if (string.IsNullOrEmpty(usedWkt = wkt))
        {
          throw new ArgumentException("Parameter codeName or wkt must neither be null nor empty");
        }
      }
    }

    /// <summary>
    /// Wraps a definition that is already loaded, as the factory's enumeration does; this object
    /// disposes it in Dispose(true). The code is copied at once, so Name needs no further load.
    /// </summary>
    internal CoordinateSystem([NotNull] AcMapCoordinateSystem wrappedCoordinateSystem, [NotNull] CoordinateSystems systemsFactory)
    {
      if ((mapCoordinateSystem = wrappedCoordinateSystem) == null)
      {
        throw new ArgumentNullException("wrappedCoordinateSystem");
      }

      if ((this.systemsFactory = systemsFactory) == null)
      {
        throw new ArgumentNullException("systemsFactory");
      }

      codeName = wrappedCoordinateSystem.Code;
    }

    /// <summary>
    /// The finalizer passes false, so the wrapped definition is not disposed on the finalizer path;
    /// only the disposed flag is set.
    /// </summary>
    ~CoordinateSystem()
    {
      Dispose(false);
    }

    public string Name
    {
      get
      {
        // Reached when no code was given or a WKT load cleared it. The code of the parsed
        // definition is used, and an empty code becomes the localized unnamed word.
        if (codeName == null)
        {
          LazyLoadWrappedCoordinateSystem();
          codeName = mapCoordinateSystem.Code;
          if (string.IsNullOrEmpty(codeName))
          {
            codeName = Map.IM.CoordinateSystem.SpatialReferenceApi.Properties.Resources.wordUnnamed;
          }
        }
        return codeName;
      }
    }

    public string Description
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        return mapCoordinateSystem.Description;
      }
    }

    public string WKT
    {
      get
      {
        // For instances built from a code, the text is looked up from that code on the first read
        // and then kept.
        if (usedWkt == null)
        {
          LazyLoadWkt();
        }
        return usedWkt;
      }
    }

    [CanBeNull]
    public int? EpsgID
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        int epsgID = mapCoordinateSystem.EpsgCode;
        // The library reports 0 when there is no EPSG code, and 0 is returned as null.
        return epsgID == 0 ? (int?)null : epsgID;
      }
    }

    [CanBeNull]
    public int? OracleSRID
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        int oracleSrID = mapCoordinateSystem.SridCode;
        // Same rule as EpsgID: a zero SRID is returned as null.
        return oracleSrID == 0 ? (int?)null : oracleSrID;
      }
    }

    [CanBeNull]
    public string CategoryName
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        string categoryName;
        // The lookup's return value is ignored; the result is whatever the out parameter holds,
        // which may be null.
        CoordinateSystemUtility.TryGetCoordinateSystemFirstCategory(mapCoordinateSystem.Code, out categoryName);
        return categoryName;
      }
    }

    public double OffsetEast
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        return mapCoordinateSystem.OffsetX;
      }
    }

    public double OffsetNorth
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        return mapCoordinateSystem.OffsetY;
      }
    }

    public double OriginLatitude
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        return mapCoordinateSystem.OriginLatitude;
      }
    }

    public double OriginLongitude
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        return mapCoordinateSystem.OriginLongitude;
      }
    }

    /// <summary>
    /// Cached copy of the ellipsoid values. It stays null while the definition has no ellipsoid, so
    /// every read asks the library again.
    /// </summary>
    [CanBeNull]
    private Ellipsoid ellipsoid;

    [CanBeNull]
    public IEllipsoid Ellipsoid
    {
      get
      {
        if (ellipsoid == null)
        {
          LazyLoadWrappedCoordinateSystem();

          // The values are copied into the plain Ellipsoid before the library ellipsoid is
          // disposed, so the cached object does not depend on it.
          AcMapEllipsoid mapEllipsoid = mapCoordinateSystem.EllipsoidDefinition;

          if (mapEllipsoid != null)
          {
            ellipsoid = new Ellipsoid
            {
              Name = mapEllipsoid.Code,
              Description = mapEllipsoid.Description,
              SemiMajorAxis = mapEllipsoid.EquatorialRadius,
              SemiMinorAxis = mapEllipsoid.PolarRadius,
              FlatteningRatio = mapEllipsoid.FlatteningRatio,
              Eccentricity = mapEllipsoid.Eccentricity
            };
            mapEllipsoid.Dispose();
          }
        }
        return ellipsoid;
      }
    }


    public double CalculateDistance(Coordinate point1, Coordinate point2)
    {
      // Any type other than Geographic and None uses planar Pythagoras on easting and northing;
      // for example, (0,0) to (3,4) gives 5. Geographic and None go to the great-circle measure.
      if (IsCartesian)
      {
        return Math.Sqrt(Math.Pow(point1.Easting - point2.Easting, 2) + Math.Pow(point1.Northing - point2.Northing, 2));
      }
      else
      {
        return CalculateDistanceOnGeodeticLine(point1, point2);
      }
    }

    public double CalculateDistanceOnGeodeticLine(Coordinate point1, Coordinate point2)
    {
      LazyLoadWrappedCoordinateSystem();
      // Easting and Northing are passed as the two ordinates of each point to the library's
      // great-circle measure.
      return mapCoordinateSystem.MeasureGreatCircleDistance(point1.Easting, point1.Northing, point2.Easting,
                                                            point2.Northing);
    }


    public MeasuringUnit Unit
    {
      get
      {
        // Cached after the first read. An angular unit maps to DegreeCounterClockwise only for degrees; any
        // other angle, no unit or an unknown type gives MeasuringUnit.Unknown.
        if (unit == null)
        {
          LazyLoadWrappedCoordinateSystem();

          AcMapUnitCode unitCode = mapCoordinateSystem.UnitCode;

          // GetUnitCodeType wraps library errors as CoordinateSystemException, so a bad unit code
          // surfaces as that type here.
          SpatialReferenceUnitCodeConverter converter = new SpatialReferenceUnitCodeConverter();
          switch (converter.GetUnitCodeType((int)unitCode))
          {
            case MeasuringUnitType.Length: // length or distance
              unit = converter.ConvertFromLinearLengthUnitCode((int)unitCode);
              break;
            case MeasuringUnitType.Angle: // angle
              unit = unitCode == AcMapUnitCode.acDegrees ? MeasuringUnit.DegreeCounterClockwise : MeasuringUnit.Unknown;
              break;
            case MeasuringUnitType.Unknown: // no unit
              unit = MeasuringUnit.Unknown;
              break;
            default:
              unit = MeasuringUnit.Unknown;
              break;
          }
        }
        // Every switch branch assigns unit, so Value has a value here.
        return unit.Value;
      }
    }

    public bool IsCartesian
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        // Cartesian means any type other than Geographic and None.
        return mapCoordinateSystem.Type != AcMapCoordinateReferenceSystemDefType.Geographic
               && mapCoordinateSystem.Type != AcMapCoordinateReferenceSystemDefType.None;
      }
    }

    public bool IsLegacy
    {
      get
      {
        LazyLoadWrappedCoordinateSystem();
        // The comparison ignores case under the invariant culture, so "legacy" also matches.
        return mapCoordinateSystem.Group.Equals("LEGACY", StringComparison.InvariantCultureIgnoreCase);
      }
    }

    #region IDisposable Members

    /// <summary>
    /// Throws DisposeLockedException while a dispose lock is held. The lock's SafeDispose calls
    /// InternalSafeDispose(true), which skips that check.
    /// </summary>
    public void Dispose()
    {
      InternalSafeDispose(false);
    }

    /// <summary>
    /// Runs Dispose(true) at most once, then clears the lock and suppresses finalization. A
    /// repeated call after disposal only resets the lock.
    /// </summary>
    private void InternalSafeDispose(bool fromInternal)
    {
      if (locked && !fromInternal)
      {
        throw new DisposeLockedException();
      }
      if (!disposed)
      {
        Dispose(true);
      }
      locked = false;
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// When disposing is false, as from the finalizer, the wrapped definition is left alone; in
    /// both cases the object is marked disposed once.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!disposed)
      {
        if (disposing && mapCoordinateSystem != null)
        {
          mapCoordinateSystem.Dispose();
          mapCoordinateSystem = null;
        }
        disposed = true;
      }
    }

    #endregion

    public bool IsDisposed
    {
      get { return disposed; }
    }

    // Dispose locking members

    private bool locked;

    public bool IsDisposeLocked
    {
      get { return locked; }
    }

    private SafeDispose singleDisposer;

    /// <summary>
    /// locked is tested before and again inside the lock on this, so two callers cannot both
    /// receive a SafeDispose. The returned object disposes through InternalSafeDispose(true).
    /// </summary>
    public SafeDispose AquireDisposeLock()
    {
      if (locked)
      {
        throw new DisposeLockedException();
      }
      lock (this)
      {
        if (locked)
        {
          throw new DisposeLockedException();
        }
        locked = true;
        return singleDisposer = new SafeDispose(() => InternalSafeDispose(true));
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
      Justification = "Null check is performed implicitly.")]
    public override bool Equals(object obj)
    {
      // Equality is by Name through CodeEqualityComparer, so two separately loaded instances with
      // the same code are equal. Reading Name can load the definition of an instance built from
      // WKT.
      CoordinateSystem other = obj as CoordinateSystem;
      if (other == null)
      {
        return false;
      }
      return CodeEqualityComparer.Instance.Equals(Name, other.Name);
    }

    public override int GetHashCode()
    {
      // Uses the same comparer as Equals, so equal instances produce the same hash.
      return CodeEqualityComparer.Instance.GetHashCode(Name);
    }

    internal AcMapCoordinateSystem WrappedObject
    {
      // Returns the field without loading it; it is null before the first load and after disposal.
      get { return mapCoordinateSystem; }
    }

    /// <summary>
    /// Builds a new instance through the factory, first by Name and, if that code is not found, by
    /// WKT. Either call can return null, so the clone may be null. Throws ObjectDisposedException
    /// if this instance or its factory is disposed.
    /// </summary>
    [CanBeNull]
    public object Clone()
    {
      if (disposed)
      {
        throw new ObjectDisposedException(GetHashCode().ToString());
      }

      if (systemsFactory.IsDisposed)
      {
        throw new ObjectDisposedException(systemsFactory.GetHashCode().ToString(), 
          "This ICoordinateSystem instance's factory has already been disposed.");
      }

      return systemsFactory.CreateFromCode(Name)
             ?? (ICoordinateSystem)systemsFactory.CreateFromWKT(WKT);
    }

    /// <summary>
    /// Lets the factory force the load right after construction, so an invalid code or text shows
    /// up as InvalidCoordinateSystemException at creation time.
    /// </summary>
    internal void LoadWrappedCoordinateSystem()
    {
      LazyLoadWrappedCoordinateSystem();
    }

    /// <summary>
    /// Loads while mapCoordinateSystem is null. usedWkt chooses the source: null loads by codeName,
    /// anything else is parsed as text. Library load, transformation and initialization failures
    /// become InvalidCoordinateSystemException, which the factory turns into a null result; any
    /// other MgException becomes CoordinateSystemException.
    /// </summary>
    private void LazyLoadWrappedCoordinateSystem()
    {
      if (mapCoordinateSystem == null)
      {
        try
        {
          if (usedWkt == null)
          {
            mapCoordinateSystem = AcMapCoordinateSystem.Load(codeName);
            if (mapCoordinateSystem == null)
            {
              throw new InvalidCoordinateSystemException(string.Format("Can not find coordinate system for code {0}.", codeName));
            }
          }
          else
          {
            string misaLorErrorMessage = null;

            try
            {
              mapCoordinateSystem = CoordinateSystemUtility.WktToDefinition(usedWkt);
              if (mapCoordinateSystem == null)
              {
                throw new InvalidCoordinateSystemException(string.Format(
                  "Coordinate system created from well known text is invalid '{0}'.",
                  misaLorErrorMessage));
              }
            }
            catch (MgCoordinateSystemInitializationFailedException e)
            {
              // An initialization failure while parsing the text is rethrown as invalid, with the
              // cause kept as the inner exception.
              throw new InvalidCoordinateSystemException(string.Format(
                "Coordinate system created from well known text is invalid '{0}'.",
                misaLorErrorMessage), e);
            }

            // After a WKT load the code is cleared, so Name is taken from the parsed definition.
            codeName = null;
          }
        }
        catch (AcMapCoordinateSystemLoadFailedException)
        {
          throw new InvalidCoordinateSystemException();
        }
        catch (AcMapCoordinateSystemTransformationFailedException e)
        {
          throw new InvalidCoordinateSystemException("SpatialReference coordinate system created is failed. " +
                                                     "Invalid conversion code to well known text. " + e.Message, e);
        }
        catch (AcMapCoordinateSystemInitializationFailedException e)
        {
          throw new InvalidCoordinateSystemException("Coordinate system created is invalid. " + e.Message, e);
        }
        catch (MgException e)
        {
          throw new CoordinateSystemException("SpatialReference exception: " + e.GetExceptionMessage(), e);
        }
      }
    }

    /// <summary>
    /// Loads the definition first and looks up the text by its code. An empty result throws
    /// InvalidCoordinateSystemException, and library failures are wrapped as in
    /// LazyLoadWrappedCoordinateSystem.
    /// </summary>
    private void LazyLoadWkt()
    {
      if (usedWkt == null)
      {
        try
        {
          LazyLoadWrappedCoordinateSystem();
          usedWkt = CoordinateSystemUtility.AdskIdToWkt(mapCoordinateSystem.Code);
          if (string.IsNullOrEmpty(usedWkt))
          {
            throw new InvalidCoordinateSystemException(
              string.Format("Can not find WKT for code {0}.", mapCoordinateSystem.Code));
          }
        }
        catch (AcMapCoordinateSystemLoadFailedException)
        {
          throw new InvalidCoordinateSystemException();
        }
        catch (AcMapCoordinateSystemTransformationFailedException e)
        {
          throw new InvalidCoordinateSystemException("SpatialReference coordinate system created is failed. Invalid conversion code to well known text. " + e.Message, e);
        }
        catch (AcMapCoordinateSystemInitializationFailedException e)
        {
          throw new InvalidCoordinateSystemException("Coordinate system created is invalid. " + e.Message, e);
        }
        catch (MgException e)
        {
          throw new CoordinateSystemException("SpatialReference exception: " + e.GetExceptionMessage(), e);
        }
      }
    }
  }
}
