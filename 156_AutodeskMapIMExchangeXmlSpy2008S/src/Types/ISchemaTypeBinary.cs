namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.Types;
/// <summary>
/// Interface for binary schema types.
/// </summary>
public interface ISchemaTypeBinary : ISchemaType
{
    /// <summary>
    /// Returns the binary type, EBinaryType.
    /// </summary>
    /// <returns>Binary type.</returns>
    EBinaryTypes BinaryType();
}
