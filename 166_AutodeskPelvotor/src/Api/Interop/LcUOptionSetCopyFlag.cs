/*
 * Option set copy filters; eCOPY_ALL is 0, no bits, and each criterion has its own bit plus a NOT
 * bit, such as 1 and 2 for default.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUOptionSetCopyFlag
    {
        eCOPY_ALL = 0,
        eCOPY_DEFAULT = 1,
        eCOPY_NOT_DEFAULT = 2,
        eCOPY_LOCKED = 4,
        eCOPY_NOT_LOCKED = 8,
        eCOPY_SUB_OPTIONS = 0x10,
        eCOPY_NOT_SUB_OPTIONS = 0x20,
        eCOPY_COMPOSITE = 0x40,
        eCOPY_NOT_COMPOSITE = 0x80,
        eCOPY_DATA = 0x100,
        eCOPY_NOT_DATA = 0x200,
    }
}
