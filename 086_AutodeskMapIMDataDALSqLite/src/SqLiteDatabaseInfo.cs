using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.CoordinateSystem.Factory;
using Autodesk.Map.IM.Data.DAL.Common;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Tools.Delegates;

using Autodesk.Map.IM.Tools.Extensions;

namespace Autodesk.Map.IM.Data.DAL.SqLite
{
  /// <summary>
  /// Database information for SQLite files: no server sessions, no size limits, and coordinate
  /// systems taken from the local factory.
  /// </summary>
  public class SqLiteDatabaseInfo : IDatabaseInfo
  {
    private readonly Connection connection;
    private List<CoordinateSystemDetails> validCsDetails;

    public SqLiteDatabaseInfo(Connection connection)
    {
      this.connection = connection;
    }

    /// <summary>
    /// SQLite has no server to list sessions from, so the list is always empty.
    /// </summary>
    public ICollection<string> ReadOpenConnections(ConnectionIdentifier identifier)
    {
      return new List<string>();
    }

    /// <summary>
    /// A "user" here is the database file; it exists when the path is valid and the file is
    /// readable. Malformed or overlong paths return false instead of throwing.
    /// </summary>
    public bool UserExists(ConnectionIdentifier userIdentifier)
    {
      var sqlite = userIdentifier as ConnectionIdentifier.SQLite;
      if (sqlite == null)
      {
        throw new ArgumentException("Only SqLite Identifier allowed");
      }
      FileInfo fileInfo;
      try
      {
        fileInfo = new FileInfo(sqlite.FileName);
      }
      catch (ArgumentException)
      {
        return false;
      }
      catch (NotSupportedException)
      {
        return false;
      }
      catch (PathTooLongException)
      {
        return false;
      }
      return fileInfo.IsReadable();
   }

    public IEnumerable<CoordinateSystemDetails> ValidCoordinateSystems
    {
      get
      {
        // Computed once and cached; MemoryBarrier before the assignment keeps another thread from
        // seeing the list before its contents. Two threads may still both build it.
        if (validCsDetails == null)
        {
          // This whole	thing could consume too much memory.
          // However this is used from within upper layers to query the
          // Coordinate systems that are supported by the database.
          // It would be easy at that stage to break up all the infos
          // into more manageable chunks with a granularity ranging from
          // the server instance (which would now need multiple instances as
          // they cannot all fit into one
          // down to the coordinate systems which are supported by the Coordinate System factory.
          // However this would imply a large API change.

          var knownSRIDs = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

          // All "CoordinateSystemDetails" that were harvested from the EPSG database
          const MeasuringUnit defaultMeasuringUnit = MeasuringUnit.Meter;
          // List of anonymous records built from a typed example, so it can be filled inside the
          // loop.
          var commonCsDetails = CastingByExample.CreateList(new { Srid = (long?)null, Name = (string)null, Unit = defaultMeasuringUnit, IsCarthesian = false });
          var factory = new CoordinateSystemFactory();

          // We need to walk all available Coordinate Systems that are registered with us
          using (var codeFiller = factory.CoordinateSystems())
          {
            foreach (ICoordinateSystem coordSys in codeFiller)
            {
              if (coordSys.IsCartesian)
              {
                long? srid = null;
                // Legacy systems get no SRID here and are numbered later. A repeated SRID is kept
                // only for its first system; the rest are numbered later too.
                if (!coordSys.IsLegacy)
                {
                  // Getting the OracleSRID has the side effect of loading the EpsgCode.
                  var possibleOracleSrid = coordSys.OracleSRID;
                  if (possibleOracleSrid != null && knownSRIDs.Put(possibleOracleSrid.Value))
                    // Have not seen this one before.
                    srid = coordSys.OracleSRID;
                }
                MeasuringUnit unitOfMeasure;
                if (coordSys.IsCartesian)
                {
                  unitOfMeasure = coordSys.Unit;
                  // Only distance units are kept; angular or other units become Unknown.
                  if (unitOfMeasure != MeasuringUnit.Unknown && UnitDefinitions.UnitDef(unitOfMeasure).UnitType != MeasuringUnitType.Length)
                  {
                    unitOfMeasure = MeasuringUnit.Unknown;
                  }
                }
                else
                {
                  unitOfMeasure = MeasuringUnit.Unknown;
                }
                commonCsDetails.Add(new { Srid = srid, Name = coordSys.Name, Unit = unitOfMeasure, IsCarthesian = coordSys.IsCartesian });
              }
            }
          }
          // Each call opens the factory again so WKT is built only for entries actually read.
          Func<string, string> getWkt = code =>
          {
            using (var codeFiller = factory.CoordinateSystems())
            using (var coordSys = codeFiller.CreateFromCode(code))
            {
              return coordSys.WKT;
            }
          };
          var result = new List<CoordinateSystemDetails>();
          {
            // where we continue to fill unknown values
            int firstSridAvailable = 1;

            foreach (var details in commonCsDetails)
            {
              var id = details.Srid;
              if (id == null)
              {
                // We need to resolve our own unused SrId;
                while (!knownSRIDs.Put(firstSridAvailable))
                {
                  ++firstSridAvailable;
                }
                id = firstSridAvailable;
              }
              var name = details.Name;
              // Cached so the WKT of one entry is built at most once even if read many times.
              var wkt = Autodesk.Map.IM.Tools.Delegates.Extensions.GetCached(new Autodesk.Map.IM.Tools.Delegates.Lazy<string>(() => getWkt(name)));
              var csDescription = new SqLiteCsDescription(id.Value, name, wkt);
              result.Add(new CoordinateSystemDetails(csDescription, details.Unit, details.IsCarthesian));
            }
          }
          Thread.MemoryBarrier();
          validCsDetails = result;
        }
        return validCsDetails;
      }
    }

    public long MaxAllowedSizeInBytes(DataType dataType)
    {
      return long.MaxValue;
    }

    public IDatabaseVersion GetDatabaseVersion()
    {
      if (connection == null)
      {
        throw new NotSupportedException("Only possible when connection is not null.");
      }
      // Runs a query on this connection and collects every row as an array of values.
      var execute = new Func<string, IEnumerable<object[]>>(sql =>
        {
          var result = new List<object[]>();
          var command = new Command(sql, connection);
          using (var reader = command.ExecuteReader())
          {
            while (reader.Read())
            {
              var row = new object[reader.FieldCount];
              reader.GetValues(row);
              result.Add(row);
            }
          }
          return result;
        });
      return GetDatabaseVersion(execute);
    }

    /// <summary>
    /// Returns the first non-null result of SQLITE_VERSION, prefixed "SQLite ", or a fixed
    /// unknown-version text when the query yields nothing.
    /// </summary>
    public IDatabaseVersion GetDatabaseVersion(Func<string, IEnumerable<object[]>> executeQuery)
    {
      foreach (var row in executeQuery("SELECT 'SQLite ' || SQLITE_VERSION()"))
      {
        var entry = row[0];
        if (entry != null)
        {
          var version = string.Format(CultureInfo.InvariantCulture, "{0}", row);
          if (!string.IsNullOrEmpty(version))
          {
            return new CommonDatabaseVersion(version);
          }
        }
      }
      return new CommonDatabaseVersion("SQLite, unknown version.");
    }
  }
}
