/*
 * Option set write flags; eWRITE_ALL (0) sets none, the options are bits 1 and 2.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUOptionSetWriteFlag {
        eWRITE_ALL = 0,
        eWRITE_DEFAULT_AS_NONE = 1,
        eWRITE_IGNORE_DEFAULT = 2,
    }
}
