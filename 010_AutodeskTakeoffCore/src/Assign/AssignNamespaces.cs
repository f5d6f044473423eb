// Namespaces that AssignmentEntity imports and uses none of the types of, so they are only declared here.
namespace Autodesk.Takeoff.Common.Data.SpecCMiF
{
}

namespace Autodesk.Takeoff.Common.Utilities
{
}

namespace Autodesk.Takeoff.DbService.DatabaseActions.Utilities
{
}
