/*
 * Gives apply options separate bit values, so they combine with bitwise OR.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    public enum nwEApplyFlags
    {
        eApplyFlags_NONE = 0,
        eApplyFlags_ALL_INSTANCES = 1,
        eApplyFlags_NO_OVERRIDE_CURRENT = 2,
        eApplyFlags_CURRENT_SEL_ONLY = 4
    }
}
