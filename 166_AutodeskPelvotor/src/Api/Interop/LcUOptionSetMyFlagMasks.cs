/*
 * A single int-backed mask bit, value 1, for inheriting.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcUOptionSetMyFlagMasks : int {
        eMASK_FLAG_INHERIT = 1,
    }
}
