/*
 * Resource search location bits for OR-ing; the composites are unions: ALL_USER 3 = 1|2,
 * ALL_INSTALLED 60 = 4|8|16|32, ALL_CURRENT 63 = bits 1 to 32, ALL_INHERIT 384 = 128|256, ALL 447
 * = 63|384.
 */
namespace Autodesk.Pelvotor.Api.Interop {
    public enum LcUResourceFindFlag {
        eFIND_USER = 1,
        eFIND_LOCAL = 2,
        eFIND_PROJECT = 4,
        eFIND_SITE = 8,
        eFIND_APP = 16,
        eFIND_INSTALL = 32,
        eFIND_USER_INHERIT = 128,
        eFIND_LOCAL_INHERIT = 256,
        eFIND_ALL_INSTALLED = 60,
        eFIND_ALL_USER = 3,
        eFIND_ALL_CURRENT = 63,
        eFIND_ALL_INHERIT = 384,
        eFIND_ALL = 447
    }
}
