using System;

namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.Types;
/// <summary>
/// Interface for all schema type objects.
/// </summary>
public interface ISchemaType : IComparable, ICloneable
{
    /// <summary>
    /// Gets the value of the type as a boolean.
    /// </summary>
    bool BoolValue();

    /// <summary>
    /// Determines if this ISchemaType is empty.
    /// </summary>
    /// <returns>True if empty, false if not.</returns>
    bool IsEmpty();

    /// <summary>
    /// Sets the empty flag of this ISchemaType to the specified value.
    /// </summary>
    /// <param name="bIsEmpty">The value to set the empty flag to.</param>
    void SetEmpty(bool bIsEmpty);

    /// <summary>
    /// Determines if this ISchemaType is null.
    /// </summary>
    /// <returns>True if null, false if not.</returns>
    bool IsNull();

    /// <summary>
    /// Sets the null flag of this ISchemaType to the specified value.
    /// </summary>
    /// <param name="bIsNull">The value to set the null flag to.</param>
    void SetNull(bool bIsNull);
}
