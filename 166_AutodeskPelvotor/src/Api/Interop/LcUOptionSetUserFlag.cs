/*
 * Option set user flags, int-backed, using bits 16 and 32.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUOptionSetUserFlag : int
    {
        eFLAG_LOCKED = 16,
        eFLAG_DEFAULT = 32,
    }
}
