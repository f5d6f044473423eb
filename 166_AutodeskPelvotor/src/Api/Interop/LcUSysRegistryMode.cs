/*
 * Registry modes; each INHERIT member is its plain member plus 2, e.g. eUSER 9, eUSER_INHERIT 11.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUSysRegistryMode
    {
        eINSTALL_AS_USER = 14,
        eINSTALL = 4,
        eUSER_INHERIT = 11,
        eUSER = 9,
        eUSER_INHERIT_READ_ONLY = 3,
        eUSER_READ_ONLY = 1
    }
}
