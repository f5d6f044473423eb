// Namespaces that TakeoffToolsProcessor imports and uses none of the types of, so they are only declared here.
namespace Autodesk.Takeoff.Common.Measurements
{
}

namespace Autodesk.Takeoff.Core.Geometry.Geometry2D
{
}
