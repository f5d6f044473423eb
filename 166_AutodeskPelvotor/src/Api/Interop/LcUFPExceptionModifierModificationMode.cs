/*
 * Two modes with default numbering, so eENABLE is 0 and eDISABLE is 1.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUFPExceptionModifierModificationMode
    {
        eENABLE,
        eDISABLE
    }
}
