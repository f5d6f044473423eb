/*
 * Bit-flag traits of a 3D float transform: linear part in bits 1, 2 and 4, translation 16,
 * projective 32; several names share values.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcLTransform3fTrait
    {
        /// <summary>
        /// Composites are ORs of the groups, e.g. 39 = 32 | 7 and 23 = 16 | 7.
        /// </summary>
        eTRAIT_MATRIX = 39,
        eTRAIT_AFFINE = 23,
        eTRAIT_LINEAR = 7,
        eTRAIT_TRANSLATION = 16,
        eTRAIT_ROTATION = 1,
        eTRAIT_UNIFORM_SCALE = 2,
        eTRAIT_IDENTITY = 0,
        eTRAIT_PROJ_ALL = 32,
        eTRAIT_PROJ_PROJ = 32,
        eTRAIT_PROJ_IDENTITY = 0,
        eTRAIT_TRANS_ALL = 16,
        eTRAIT_TRANS_TRANS = 16,
        eTRAIT_TRANS_IDENTITY = 0,
        eTRAIT_LINEAR_ALL = 7,
        eTRAIT_LINEAR_LINEAR = 4,
        eTRAIT_LINEAR_UNIFORM = 2,
        eTRAIT_LINEAR_ROTATION = 1,
        eTRAIT_LINEAR_IDENTITY = 0
    }
}
