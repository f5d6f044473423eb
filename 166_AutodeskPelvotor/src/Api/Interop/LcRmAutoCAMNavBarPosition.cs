/*
 * Navigation bar corner positions, numbered 0 to 3 starting at top right.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcRmAutoCAMNavBarPosition {
        eNAVBAR_POSITION_TOPRIGHT,
        eNAVBAR_POSITION_BOTTOMRIGHT,
        eNAVBAR_POSITION_TOPLEFT,
        eNAVBAR_POSITION_BOTTOMLEFT
    }
}
