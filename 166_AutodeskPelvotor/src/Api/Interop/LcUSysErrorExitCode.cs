/*
 * Process exit codes: 0 for success, 1 to 4 for kinds of failure.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUSysErrorExitCode {
        eEXIT_OK = 0,
        eEXIT_FAIL = 1,
        eEXIT_SECURITY = 2,
        eEXIT_ENVIRONMENT = 3,
        eEXIT_ABORT = 4,
    }
}
