/*
 * Texture space mapping shapes; eMAPPING_NUM equals 5, the number of values listed before it.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcOpTextureSpaceTextureSpaceMapping {
        eMAPPING_BOX,
        eMAPPING_PLANE,
        eMAPPING_CYLINDER,
        eMAPPING_SPHERE,
        eMAPPING_EXPLICIT,
        eMAPPING_NUM
    }
}
