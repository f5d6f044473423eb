/*
 * Six signed axis directions for texture space, int-backed, numbered 0 to 5 in +X, -X, +Y, -Y, +Z,
 * -Z order.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcOpTextureSpaceAxisDirection : int {
        eDIRECTION_PLUSX,
        eDIRECTION_MINUSX,
        eDIRECTION_PLUSY,
        eDIRECTION_MINUSY,
        eDIRECTION_PLUSZ,
        eDIRECTION_MINUSZ,
    }
}
