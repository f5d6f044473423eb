/*
 * Acts as factory and catalogue for CoordinateSystem instances. CreateFromCode and CreateFromWKT
 * build an instance and force its definition to load at once. They return null when the code or
 * text is rejected as invalid and rethrow other coordinate system errors. Enumeration loads all
 * definitions from the library once, wraps each in a CoordinateSystem and keeps the list, and
 * Dispose later disposes that list. CreateFromCode, CreateFromWKT and GetEnumerator first throw
 * ObjectDisposedException if the factory has been disposed.
 */
using System;
using System.Collections.Generic;
using Autodesk.Gis.Map.SpatialReferenceMgd;
using OSGeo.MisaLor;

using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.Data.UnitSupport;
using JetBrains.Annotations;

using Coordinate = Autodesk.Map.IM.CoordinateSystem.API.Coordinate;


namespace Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi
{
  public class CoordinateSystems : ICoordinateSystems
  {
    /// <summary>
    /// Built on the first enumeration; null before that and after disposal. Instances from
    /// CreateFromCode and CreateFromWKT are not added to it.
    /// </summary>
    [CanBeNull]
    private List<ICoordinateSystem> coordinateSystems;

    public CoordinateSystems()
    {
    }

    [CanBeNull]
    public ICoordinateSystem CreateFromCode([NotNull] string code)
    {
      // An empty code throws ArgumentNullException, just as null does.
      if (string.IsNullOrEmpty(code))
      {
        throw new ArgumentNullException("code");
      }

      AssureNonDisposed();

      try
      {
        CoordinateSystem coordinateSystem = new CoordinateSystem(code, null, this);
        // Forcing the load here turns an unknown code into a null result now, rather than an
        // exception on a later property read.
        coordinateSystem.LoadWrappedCoordinateSystem();
        return coordinateSystem;
      }
      catch (CoordinateSystemException e)
      {
        // Only the invalid subtype is turned into null; other CoordinateSystemException errors,
        // such as wrapped library errors, propagate.
        if (e is InvalidCoordinateSystemException)
        {
          return null; // invalid systen code name faield gracefully
        }
        throw;
      }
    }

    public ICoordinateSystem CreateFromWKT(string wkt)
    {
      if (string.IsNullOrEmpty(wkt))
      {
        throw new ArgumentNullException("wkt");
      }

      AssureNonDisposed();

      try
      {
        // Same pattern as CreateFromCode: text the library rejects as invalid gives null.
        CoordinateSystem coordinateSystem = new CoordinateSystem(null, wkt, this);
        coordinateSystem.LoadWrappedCoordinateSystem();
        return coordinateSystem;
      }
      catch (CoordinateSystemException e)
      {
        if (e is InvalidCoordinateSystemException)
        {
          return null; // invalid systen code name faield gracefully
        }
        throw;
      }
    }

    /// <summary>
    /// Maps each length unit to the code of an arbitrary XY system in that unit.
    /// Unknown and unmapped length units return null, and non-length units throw.
    /// The result is also null if the code is not registered.
    /// </summary>
    public ICoordinateSystem CreateArbitraryXY(MeasuringUnit lengthUnit)
    {
      switch(lengthUnit)
      {
        case MeasuringUnit.Centimeter:
          return CreateFromCode("XY-CM");
        case MeasuringUnit.Decameter:
          return CreateFromCode("XY-DAM");
        case MeasuringUnit.Decimeter:
          return CreateFromCode("XY-DM");
        case MeasuringUnit.SurveyFoot:
          return CreateFromCode("XY-FT");
        case MeasuringUnit.Hectometer:
          return CreateFromCode("XY-HM");
        case MeasuringUnit.Foot:
          return CreateFromCode("XY-IFT");
        case MeasuringUnit.Inch:
          return CreateFromCode("XY-IIN");
        case MeasuringUnit.Mile:
          return CreateFromCode("XY-IMI");
        case MeasuringUnit.Yard:
          return CreateFromCode("XY-IYD");
        case MeasuringUnit.Kilometer:
          return CreateFromCode("XY-KM");
        case MeasuringUnit.Meter:
          return CreateFromCode("XY-M");
        case MeasuringUnit.Millimeter:
          return CreateFromCode("XY-MM");
        case MeasuringUnit.NauticalMile:
          return CreateFromCode("XY-NM");
        case MeasuringUnit.SurveyChain:
          return CreateFromCode("XY-SC");
        case MeasuringUnit.SurveyLink:
          return CreateFromCode("XY-SL");
        case MeasuringUnit.SurveyYard:
          return CreateFromCode("XY-SY");
        case MeasuringUnit.SurveyMile:
          return CreateFromCode("XY-MI");
        case MeasuringUnit.Unknown:
          return null;
        default:
          // For units not listed above, UnitDefinitions.UnitDef decides whether the unit is a
          // length at all.
          UnitDefinition unitDef = UnitDefinitions.UnitDef(lengthUnit);
          if (unitDef.UnitType != MeasuringUnitType.Length)
          {
            throw new ArgumentOutOfRangeException("lengthUnit", lengthUnit, "The passsed unit is not a length unit.");
          }
          return null;
      }
    }

    #region IDisposable Members

    public bool IsDisposed
    {
      get { return disposed; }
    }

    private bool disposed;

    ~CoordinateSystems()
    {
      Dispose(false);
    }

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// On explicit disposal every cached instance is disposed and the list is dropped; on the
    /// finalizer path they are skipped. disposed is set in both cases.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!disposed)
      {
        if (disposing && coordinateSystems != null)
        {
          foreach (CoordinateSystem coordinateSystem in coordinateSystems)
          {
            coordinateSystem.Dispose();
          }
          coordinateSystems.Clear();
          coordinateSystems = null;
        }
      }
      disposed = true;
    }

    #endregion

    private void AssureNonDisposed()
    {
      if (disposed)
      {
        throw new ObjectDisposedException(GetHashCode().ToString());
      }
    }

    #region IEnumerable<ICoordinateSystem> Members

    /// <summary>
    /// The null check is done twice: the outer test avoids locking once the list is loaded, and the
    /// inner test stops two threads from both loading it. The list is assigned only after it has
    /// been filled, and the library collection is disposed in finally even if wrapping fails.
    /// </summary>
    public IEnumerator<ICoordinateSystem> GetEnumerator()
    {
      AssureNonDisposed();

      try
      {
        if (coordinateSystems == null)
        {
          lock (this)
          {
            if (coordinateSystems == null)
            {
              List<ICoordinateSystem> systems = new List<ICoordinateSystem>();

              MgDisposableCollection collection = null;
              try
              {
                collection = AcMapCoordinateSystem.LoadAll();

                for (int i = 0; i < collection.GetCount(); i++)
                {
                  AcMapCoordinateSystem sourceCoordinateSystem = (AcMapCoordinateSystem)collection.GetItem(i);
                  systems.Add(new CoordinateSystem(sourceCoordinateSystem, this));
                }
              }
              finally
              {
                if (collection != null)
                {
                  collection.Dispose();
                }
              }

              coordinateSystems = systems;
            }
          }
        }

        return coordinateSystems.GetEnumerator();
      }
      catch (AcMapCoordinateSystemLoadFailedException)
      {
        // A library load failure during enumeration becomes InitializeException.
        throw new InitializeException();
      }
      catch (MgException e)
      {
        throw new CoordinateSystemException("SpatialReference exception: " + e.GetExceptionMessage(), e);
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #endregion

    #endregion
  }
}
