/*
 * Lists shader classes as consecutive integers from zero through six, one value each.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    public enum nwEShaderClass
    {
        eShaderClass_COLOR = 0,
        eShaderClass_REFLECTANCE = 1,
        eShaderClass_TRANSPARENCY = 2,
        eShaderClass_DISPLACEMENT = 3,
        /// <summary>
        /// The 2D and 3D texture-space classes are distinct values.
        /// </summary>
        eShaderClass_TEXTURE_SPACE_2D = 4,
        eShaderClass_TEXTURE_SPACE_3D = 5,
        eShaderClass_BACKGROUND = 6
    }
}
