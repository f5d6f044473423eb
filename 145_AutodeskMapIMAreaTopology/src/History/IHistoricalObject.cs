/*
 * Read-only record of a feature id, its object kind and its JobOperation.
 */
using Autodesk.Map.IM.Data.Jobs3;

namespace Autodesk.Map.IM.AreaTopology.History
{
    public interface IHistoricalObject
    {
        long Fid { get; }

        HistoricalObjectType Type { get; }

        JobOperation JobOperation { get; }
    }
}
