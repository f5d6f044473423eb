// Namespaces that the wrappers name in a using directive only; no type of theirs is called.
namespace Autodesk.Pelvotor.Internal.Mfc
{
}

namespace Autodesk.Pelvotor.Internal.LockApi
{
}
