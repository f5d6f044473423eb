using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Oracle
{
  /// <summary>
  /// Oracle overrides every check; any check not listed here comes from the common factory.
  /// </summary>
  public class OracleChecksFactory : CommonChecksFactory
  {
    public override IGatherStatistics CreateGatherStatistics()
    {
      return new OracleGatherStatistics();
    }
    
    public override IIndices CreateIndices()
    {
      return new OracleIndices();
    }

    public override IInvalidDatabaseObjects CreateInvalidDatabaseObjects()
    {
      return new OracleInvalidDatabaseObjects();
    }

    public override ISequences CreateSequences()
    {
      return new OracleSequences();
    }

#if SPATIAL_PROVIDERS // waits for OracleSpatial/SqlServerSpatial, which are of another version (FeatureClassType.Raster/Link/Object, BoundingCube.Width)
    public override ISpatial CreateSpatial()
    {
      return new OracleSpatial();
    }
#endif

    public override ITBUfid CreateTBUfid()
    {
      return new OracleTBUfid();
    }

#if GEOMETRYVALIDATION // waits for GeometryValidation, which waits for 176_AutodeskMapIMValidators
    public override IGeometryValidation CreateGeometryValidation()
    {
        return new OracleGeometryValidation();
    }
#endif
  }
}
