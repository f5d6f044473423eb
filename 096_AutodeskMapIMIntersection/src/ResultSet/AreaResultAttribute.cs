/*
 * Carries an intersection area under the name "area". ResultSetFactory checks this type for NaN,
 * infinity and the small-area threshold.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet;

internal class AreaResultAttribute : IResultAttribute
{
    private const string AREA_ATTRIBUTE = "area";
    private readonly double value;

    public AreaResultAttribute(double areaValue)
    {
        value = areaValue;
    }

    [NotNull]
    public object Value => value;

    [NotNull]
    public string Name => AREA_ATTRIBUTE;
}
