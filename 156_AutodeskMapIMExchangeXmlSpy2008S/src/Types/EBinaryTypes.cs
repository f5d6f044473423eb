namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.Types;
/// <summary>
/// Enumerates the Binary Types
/// </summary>
public enum EBinaryTypes
{
    /// <summary>
    /// Numbering starts at 1, so a default zero value matches neither encoding.
    /// </summary>
    Base64 = 1,
    Hex = 2
}
