/*
 * Option set profiles: normal (0) or hidden (1).
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUOptionSetProfile {
        ePROFILE_NORMAL,
        ePROFILE_HIDDEN
    }
}
