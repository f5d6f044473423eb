/*
 * Merge result bits: 0 means success, and each failure kind has its own bit, so several can be
 * reported together.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUOptionSetMergeStatus {
        eSTATUS_OK = 0,
        eSTATUS_FAIL_SET = 1,
        eSTATUS_FAIL_INSERT = 2,
        eSTATUS_FAIL_REPLACE = 4,
        eSTATUS_FAIL_ARRAY_INSERT = 8,
        eSTATUS_FAIL_ARRAY_REMOVE = 16,
        eSTATUS_FAIL_STRUCTURE = 32,
    }
}
