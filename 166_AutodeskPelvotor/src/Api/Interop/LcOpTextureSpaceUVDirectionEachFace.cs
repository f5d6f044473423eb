/*
 * Per-face UV direction choices, int-backed, numbered 0 to 23; each name pairs two signed axes, in
 * groups of four sign combinations per axis pair.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcOpTextureSpaceUVDirectionEachFace : int {
        ePLUSY_PLUSZ,
        eMINUSY_PLUSZ,
        ePLUSY_MINUSZ,
        eMINUSY_MINUSZ,
        ePLUSZ_PLUSY,
        ePLUSZ_MINUSY,
        eMINUSZ_PLUSY,
        eMINUSZ_MINUSY,
        ePLUSX_PLUSZ,
        eMINUSX_PLUSZ,
        ePLUSX_MINUSZ,
        eMINUSX_MINUSZ,
        ePLUSZ_PLUSX,
        ePLUSZ_MINUSX,
        eMINUSZ_PLUSX,
        eMINUSZ_MINUSX,
        ePLUSX_PLUSY,
        eMINUSX_PLUSY,
        ePLUSX_MINUSY,
        eMINUSX_MINUSY,
        ePLUSY_PLUSX,
        ePLUSY_MINUSX,
        eMINUSY_PLUSX,
        eMINUSY_MINUSX,
        /// <summary>
        /// eUV_DIRECTION_COUNT is 24, one past the last pair, so it serves as a count or an upper
        /// bound for range checks.
        /// </summary>
        eUV_DIRECTION_COUNT,
    }
}
