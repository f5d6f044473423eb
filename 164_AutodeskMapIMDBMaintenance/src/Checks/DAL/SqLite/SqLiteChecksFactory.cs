/*
 * Provides SQLite versions of only the statistics check and the invalid-object check; every other
 * check comes from CommonChecksFactory.
 */
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.SqLite
{
  public class SqLiteChecksFactory : CommonChecksFactory
  {
    public override IGatherStatistics CreateGatherStatistics()
    {
      return new SqLiteGatherStatistics();
    }

    public override IInvalidDatabaseObjects CreateInvalidDatabaseObjects()
    {
      return new SqLiteInvalidDatabaseObjects();
    }
  }
}
