/*
 * Supplies the Oracle implementations of seven maintenance checks by overriding the creation
 * methods of CommonChecksFactory. Each call returns a new instance, so callers never share a check
 * object, and any check without an override here comes from the base factory.
 */
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Oracle
{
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

    public override ISpatial CreateSpatial()
    {
      return new OracleSpatial();
    }

    public override ITBUfid CreateTBUfid()
    {
      return new OracleTBUfid();
    }

    public override IGeometryValidation CreateGeometryValidation()
    {
        return new OracleGeometryValidation();
    }
  }
}
