namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.Types;
/// <summary>
/// Interface for numeric schema types.
/// </summary>
public interface ISchemaTypeNumber : ISchemaType
{
    /// <summary>
    /// Returns the numeric type, ENumericType, this object represents.
    /// </summary>
    /// <returns>Numeric type.</returns>
    ENumericTypes NumericType();

    /// <summary>
    /// Returns the value with the int type.
    /// </summary>
    int IntValue();

    /// <summary>
    /// Returns the value with the long type.
    /// </summary>
    long LongValue();

    /// <summary>
    /// Returns the value with the double type.
    /// </summary>
    double DoubleValue();

    /// <summary>
    /// Returns the value with the decimal type.
    /// </summary>
    decimal DecimalValue();      
}
