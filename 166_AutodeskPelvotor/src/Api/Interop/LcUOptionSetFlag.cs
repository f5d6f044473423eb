/*
 * Option set flags, int-backed, one bit each from 1 to 32, combinable with bitwise OR.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUOptionSetFlag : int
    {
        eFLAG_CACHE = 1,
        eFLAG_COMPOSITE = 2,
        eFLAG_LOCAL_NAME = 4,
        eFLAG_RESTART_NEEDED = 8,
        eFLAG_COMBINED_LABEL = 16,
        eFLAG_EQUAL_COLUMNS = 32,
    }
}
