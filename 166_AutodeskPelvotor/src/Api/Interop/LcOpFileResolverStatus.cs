/*
 * Result codes from a file resolver, with eOK being zero and so the default value.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpFileResolverStatus
    {
        eIGNORE_ALL = 3,
        eIGNORE = 2,
        eCANCEL = 1,
        eOK = 0,
    }
}
