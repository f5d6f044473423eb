/*
 * Two tracing search kinds, find connected or shortest path, numbered from zero.
 */
namespace Autodesk.Map.IM.Modules.Gas.Tracing
{
    enum SearchTemplateType
    {
        FindConnected = 0,
        FindShortestPath = 1
    }
}
