/*
 * Scene item id formats, with NotSupported as 0, the default value.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum SceneItemIdType {
        NotSupported,
        SVF1,
        SVF2
    }
}
