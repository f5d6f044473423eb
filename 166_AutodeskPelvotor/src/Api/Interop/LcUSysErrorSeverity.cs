/*
 * Error severity levels 0 to 5; eANY (-1) lies outside them and eNUM_SEVERITY (6) is their count.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUSysErrorSeverity : int
    {
        eANY = -1,
        eERROR = 0,
        eWARNING = 1,
        ePRECONDITION = 2,
        eASSERT = 3,
        eDEBUG = 4,
        eLOG = 5,
        eNUM_SEVERITY = 6
    }
}
