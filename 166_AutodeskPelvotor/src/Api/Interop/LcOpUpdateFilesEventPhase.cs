/*
 * Phases of a files-update event: before (0) and after (1) the update.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcOpUpdateFilesEventPhase {
        ePRE_UPDATE,
        ePOST_UPDATE
    }
}
