/*
 * Declares one member, eALL_EXCEPTIONS, standing for all exceptions as a single numeric value.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUFPExceptionModifierExceptions
    {
        eALL_EXCEPTIONS = 524319
    }
}
