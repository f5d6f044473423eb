/*
 * Ways a state's progress can end, implicitly numbered 0 to 2.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcOpStateProgressEnd {
        eEND_EXPLICIT,
        eEND_MESSAGE,
        eEND_SET
    }
}
