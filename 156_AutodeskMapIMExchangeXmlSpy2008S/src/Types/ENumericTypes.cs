namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.Types;
/// <summary>
/// Enumerates the Numeric Types
/// </summary>
public enum ENumericTypes
{
    /// <summary>
    /// Value for int
    /// </summary>
    ValueInt = 1,
    /// <summary>
    /// Value for long
    /// </summary>
    ValueLong = 2,
    /// <summary>
    /// Value for double
    /// </summary>
    ValueDouble = 3,
    /// <summary>
    /// Value for decimal
    /// </summary>
    ValueDecimal = 4
}
