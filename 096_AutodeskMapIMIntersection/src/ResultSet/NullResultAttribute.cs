/*
 * Placeholder attribute with a null value and an empty name.
 */
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Intersection.ResultSet;

internal class NullResultAttribute : IResultAttribute
{
    [CanBeNull]
    public object Value => null;

    [NotNull]
    public string Name => string.Empty;
}
