namespace Autodesk.Map.IM.Exchange.XmlSpy2008Schema.TypeInfo;
/// <summary>
/// Enumerates the option whitespace handling.
/// </summary>
public enum WhitespaceType
{
    /// <summary>
    /// The whitespace handling value is not specified.
    /// </summary>
    Unknown,
    
    /// <summary>
    /// All whitespaces are preserved.
    /// </summary>
    Preserve,
    
    /// <summary>
    /// All whitespaces are to be replaced with a blank space (char 32).
    /// </summary>
    Replace,

    /// <summary>
    /// The string is to be cleaned such that spaces are only single blanks, and the string does not start or end with a blank.
    /// </summary>
    Collapse
}
