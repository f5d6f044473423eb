/*
 * Supplies the default check implementations, and each Create method returns a new instance of the
 * matching Common class. The sequence and spatial classes return true from IsSupported, while the
 * gather statistics, indices, invalid object and geometry validation classes return false.
 */
namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;

public class CommonChecksFactory : ChecksFactory
{
    public override IGatherStatistics CreateGatherStatistics()
    {
        return new CommonGatherStatistics();
    }

    public override IIndices CreateIndices()
    {
        return new CommonIndices();
    }

    public override IInvalidDatabaseObjects CreateInvalidDatabaseObjects()
    {
        return new CommonInvalidDatabaseObjects();
    }

    public override ISequences CreateSequences()
    {
        return new CommonSequences();
    }

    public override ISpatial CreateSpatial()
    {
        return new CommonSpatial();
    }

    public override ITBUfid CreateTBUfid()
    {
        return new CommonTBUfid();
    }

    public override IGeometryValidation CreateGeometryValidation()
    {
        return new CommonGeometryValidation();
    }
}
