/*
 * Byte-sized enum; StartToEnd is 0 and therefore the default value.
 */
namespace Autodesk.Map.IM.AreaTopology.Data
{
    public enum Direction : byte
    {
        StartToEnd,
        EndToStart
    }
}
