/*
 * Lists texture-space mapping kinds as consecutive integers zero through five; these are single
 * choices, not bit flags.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    public enum nwETextureSpaceMapping
    {
        eTextureSpaceMapping_BOX = 0,
        eTextureSpaceMapping_PLANE = 1,
        eTextureSpaceMapping_CYLINDER = 2,
        eTextureSpaceMapping_SPHERE = 3,
        eTextureSpaceMapping_FOLD = 4,
        eTextureSpaceMapping_EXPLICIT = 5
    }
}
