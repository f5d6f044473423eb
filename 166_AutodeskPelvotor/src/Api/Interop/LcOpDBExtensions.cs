/*
 * Declares a public interop class that has no fields or methods.
 */
namespace Autodesk.Pelvotor.Api.Interop;

public class LcOpDBExtensions
{
}
