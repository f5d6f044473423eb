// The interop wrappers import this namespace (a using directive) although they call nothing in it
// that the files hold; declared here so that the import resolves.
namespace Autodesk.Pelvotor.Internal.InteropHelpers
{
}
