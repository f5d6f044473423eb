namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Export;

/// <summary>
/// Enumeration representing the dependence of the command field
/// </summary>
public enum Dependency
{
    /// <summary>
    /// The field is optional
    /// </summary>
    Optional = 0,
    /// <summary>
    /// The command is mandatory
    /// </summary>
    Mandatory,
    /// <summary>
    /// the command is not supported
    /// </summary>
    NotSupported
}
