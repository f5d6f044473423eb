/*
 * Option set read flags; eREAD_ALL (0) sets no bits.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUOptionSetReadFlag {
        eREAD_ALL = 0,
        eREAD_IGNORE_TYPE_NONE = 1,
    }
}
