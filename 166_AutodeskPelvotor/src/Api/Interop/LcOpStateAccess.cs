/*
 * Access kinds for a state, implicitly numbered from notify (0) to write unlock notify (4).
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcOpStateAccess {
        eACCESS_NOTIFY,
        eACCESS_READ,
        eACCESS_WRITE,
        eACCESS_NOTIFY_WRITE_LOCK,
        eACCESS_NOTIFY_WRITE_UNLOCK
    }
}
