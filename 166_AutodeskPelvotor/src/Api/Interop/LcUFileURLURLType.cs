/*
 * URL classification: local, remote or unsupported, numbered 0 to 2.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUFileURLURLType {
        Local,
        Remote,
        Unsupported
    }
}
