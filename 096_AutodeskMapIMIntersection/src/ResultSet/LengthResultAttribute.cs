/*
 * Carries the length of a clipped line piece under the name "length". PolygonLine attaches one to
 * each piece.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet;

internal class LengthResultAttribute : IResultAttribute
{
    private const string LENGTH_ATTRIBUTE = "length";
    private readonly double value;

    public LengthResultAttribute(double lengthValue)
    {
        value = lengthValue;
    }

    [NotNull]
    public object Value => value;

    [NotNull]
    public string Name => LENGTH_ATTRIBUTE;
}
