/*
 * Categories of validation check; values run from 0 to 4 in declaration order.
 */
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Validators
{
    public enum ValidatorType
    {
        SpatialErrors = 0,
        RedundantGeometries = 1,
        ShortLineSections,
        TooManyVertices,
        NullGeometry,
    }
}
