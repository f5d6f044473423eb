/*
 * Registry modes built from bits: 3 is 1|2, 9 is 1|8, 11 is 3|8, and each MISSING_OK mode adds 16
 * (19 = 3|16, 20 = 4|16).
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcURegistryMode {
        eUSER_READ_ONLY = 1,
        eUSER_INHERIT_READ_ONLY = 3,
        eUSER_INHERIT_READ_ONLY_MISSING_OK = 19,
        eUSER = 9,
        eUSER_INHERIT = 11,
        eINSTALL = 4,
        eINSTALL_MISSING_OK = 20
    }
}
