// Namespaces that the document files import (TakeoffSheet, DocumentDataProcessor) and use none of
// the types of, so they are only declared here.
namespace Autodesk.Takeoff.Common.Events.Calibrate
{
}

namespace Autodesk.Takeoff.Common.Events.TakeoffObject
{
}

namespace Autodesk.Takeoff.Common.Services
{
}

namespace Autodesk.Takeoff.Utilities.Logger
{
}

namespace Autodesk.Takeoff.Utilities.User
{
}
